using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// administration/INTERFACE/FENLADEX_TRANSLATIONS_V
    /// </summary>
    public class FenladexTranslationsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexTranslationsVFields Metadata { get { return FenladexTranslationsVFields.Current; } }

        /// <summary>
        /// The factory is taken from DataContext.Current at construction time, so a DataContext
        /// must be current before any instance is built. The fields and values lists are handed to
        /// the base as they stand, and each value is read through the field definition at the same
        /// position.
        /// </summary>
        public FenladexTranslationsVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexTranslationsVFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Create a clone of this Entity.
        /// </summary>
        /// <returns>Cloned instance.</returns>
        public FenladexTranslationsVEntity Clone() =>
            (FenladexTranslationsVEntity)base.Clone();

        /// <summary>
        /// Gets or sets Language Domain Element.
        /// </summary>
        public decimal? ale_id
        {
            // Every column accessor goes through the same pair of base calls, GetField and
            // SetField, keyed by a definition from FenladexTranslationsVFields.Current. The type
            // argument given to GetField must match the declared property type, or reads will not
            // yield the expected value.
            get { return GetField<decimal?>(FenladexTranslationsVFields.Current.ale_id); }
            // Writes go through SetField rather than a backing field, so the entity's stored
            // values are the only state this property keeps.
            set { SetField(FenladexTranslationsVFields.Current.ale_id, value); }
        }

        /// <summary>
        /// Gets or sets Use in UI.
        /// </summary>
        public bool? ale_usable_in_ui_flag
        {
            // Flag columns are exposed as bool?, so a null flag stays distinct from false. Callers
            // that test the flag must handle all three states.
            get { return GetField<bool?>(FenladexTranslationsVFields.Current.ale_usable_in_ui_flag); }
            set { SetField(FenladexTranslationsVFields.Current.ale_usable_in_ui_flag, value); }
        }

        /// <summary>
        /// Gets or sets Language Package Name Code.
        /// </summary>
        public string apn_code
        {
            // String columns pass null through unchanged. No trimming or validation happens here.
            get { return GetField<string>(FenladexTranslationsVFields.Current.apn_code); }
            set { SetField(FenladexTranslationsVFields.Current.apn_code, value); }
        }

        /// <summary>
        /// Gets or sets Is Interface Deployed?.
        /// </summary>
        public bool? apn_deployed_flag
        {
            get { return GetField<bool?>(FenladexTranslationsVFields.Current.apn_deployed_flag); }
            set { SetField(FenladexTranslationsVFields.Current.apn_deployed_flag, value); }
        }

        /// <summary>
        /// Gets or sets Language Package Name.
        /// </summary>
        public decimal? apn_id
        {
            // Identifiers are decimal? rather than an integer type, so numeric keys of any
            // precision the column allows can be held without narrowing.
            get { return GetField<decimal?>(FenladexTranslationsVFields.Current.apn_id); }
            set { SetField(FenladexTranslationsVFields.Current.apn_id, value); }
        }

        /// <summary>
        /// Gets or sets Package Name Code.
        /// </summary>
        public string apn_lge_code
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.apn_lge_code); }
            set { SetField(FenladexTranslationsVFields.Current.apn_lge_code, value); }
        }

        /// <summary>
        /// Gets or sets Package Name Description.
        /// </summary>
        public string apn_lge_description
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.apn_lge_description); }
            set { SetField(FenladexTranslationsVFields.Current.apn_lge_description, value); }
        }

        /// <summary>
        /// Gets or sets Language Name.
        /// </summary>
        public decimal? apn_lge_id
        {
            // This language identifier sits beside lge_id. Both are read and written
            // independently, and the class does not keep them in step.
            get { return GetField<decimal?>(FenladexTranslationsVFields.Current.apn_lge_id); }
            set { SetField(FenladexTranslationsVFields.Current.apn_lge_id, value); }
        }

        /// <summary>
        /// Gets or sets Package Name.
        /// </summary>
        public string apn_name
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.apn_name); }
            set { SetField(FenladexTranslationsVFields.Current.apn_name, value); }
        }

        /// <summary>
        /// Gets or sets Short prefix.
        /// </summary>
        public string apn_prefix
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.apn_prefix); }
            set { SetField(FenladexTranslationsVFields.Current.apn_prefix, value); }
        }

        /// <summary>
        /// Gets or sets Language Code.
        /// </summary>
        public string lge_code
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.lge_code); }
            set { SetField(FenladexTranslationsVFields.Current.lge_code, value); }
        }

        /// <summary>
        /// Gets or sets Language Description.
        /// </summary>
        public string lge_description
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.lge_description); }
            set { SetField(FenladexTranslationsVFields.Current.lge_description, value); }
        }

        /// <summary>
        /// Gets or sets Language.
        /// </summary>
        public decimal? lge_id
        {
            // Like apn_lge_id, this is a separate column, and setting one does not change the
            // other.
            get { return GetField<decimal?>(FenladexTranslationsVFields.Current.lge_id); }
            set { SetField(FenladexTranslationsVFields.Current.lge_id, value); }
        }

        /// <summary>
        /// This flag property has no summary but follows the same nullable pattern as the other
        /// flags. Its value comes straight from the matching field definition.
        /// </summary>
        public bool? man_apn_changes_allowed_flag
        {
            get { return GetField<bool?>(FenladexTranslationsVFields.Current.man_apn_changes_allowed_flag); }
            set { SetField(FenladexTranslationsVFields.Current.man_apn_changes_allowed_flag, value); }
        }

        /// <summary>
        /// Gets or sets TLN's First Value.
        /// </summary>
        public string tln_column1
        {
            // The column1 to column10 accessors each map to their own field definition. Renaming
            // one here without changing the field set would point it at the wrong column.
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column1); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column1, value); }
        }

        /// <summary>
        /// Gets or sets Column 10.
        /// </summary>
        public string tln_column10
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column10); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column10, value); }
        }

        /// <summary>
        /// Gets or sets Column 2.
        /// </summary>
        public string tln_column2
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column2); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column2, value); }
        }

        /// <summary>
        /// Gets or sets Column 3.
        /// </summary>
        public string tln_column3
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column3); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column3, value); }
        }

        /// <summary>
        /// Gets or sets Column 4.
        /// </summary>
        public string tln_column4
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column4); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column4, value); }
        }

        /// <summary>
        /// Gets or sets Column 5.
        /// </summary>
        public string tln_column5
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column5); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column5, value); }
        }

        /// <summary>
        /// Gets or sets Column 6.
        /// </summary>
        public string tln_column6
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column6); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column6, value); }
        }

        /// <summary>
        /// Gets or sets Column 7.
        /// </summary>
        public string tln_column7
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column7); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column7, value); }
        }

        /// <summary>
        /// Gets or sets Column 8.
        /// </summary>
        public string tln_column8
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column8); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column8, value); }
        }

        /// <summary>
        /// Gets or sets Column 9.
        /// </summary>
        public string tln_column9
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column9); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column9, value); }
        }

        /// <summary>
        /// Gets or sets Where to Use.
        /// </summary>
        public string tln_column_type
        {
            // This holds a string code for where the row is used. The class applies no set of
            // allowed values to it.
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_column_type); }
            set { SetField(FenladexTranslationsVFields.Current.tln_column_type, value); }
        }

        /// <summary>
        /// Gets or sets Created By.
        /// </summary>
        public string tln_created_by
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_created_by); }
            set { SetField(FenladexTranslationsVFields.Current.tln_created_by, value); }
        }

        /// <summary>
        /// Gets or sets Created In.
        /// </summary>
        public string tln_created_in
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_created_in); }
            set { SetField(FenladexTranslationsVFields.Current.tln_created_in, value); }
        }

        /// <summary>
        /// Gets or sets Date Created.
        /// </summary>
        public DateTime? tln_date_created
        {
            // Audit timestamps are DateTime? with no time zone conversion here, so values keep
            // whatever kind the base returns.
            get { return GetField<DateTime?>(FenladexTranslationsVFields.Current.tln_date_created); }
            set { SetField(FenladexTranslationsVFields.Current.tln_date_created, value); }
        }

        /// <summary>
        /// Gets or sets TLN's Date Interface Created.
        /// </summary>
        public DateTime? tln_date_intrf_created
        {
            get { return GetField<DateTime?>(FenladexTranslationsVFields.Current.tln_date_intrf_created); }
            set { SetField(FenladexTranslationsVFields.Current.tln_date_intrf_created, value); }
        }

        /// <summary>
        /// Gets or sets TLN's Date Interface Updated.
        /// </summary>
        public DateTime? tln_date_intrf_last_updated
        {
            get { return GetField<DateTime?>(FenladexTranslationsVFields.Current.tln_date_intrf_last_updated); }
            set { SetField(FenladexTranslationsVFields.Current.tln_date_intrf_last_updated, value); }
        }

        /// <summary>
        /// Gets or sets Date Updated.
        /// </summary>
        public DateTime? tln_date_last_updated
        {
            get { return GetField<DateTime?>(FenladexTranslationsVFields.Current.tln_date_last_updated); }
            set { SetField(FenladexTranslationsVFields.Current.tln_date_last_updated, value); }
        }

        /// <summary>
        /// Gets or sets Documentation of Translation M.
        /// </summary>
        public string tln_documentation
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_documentation); }
            set { SetField(FenladexTranslationsVFields.Current.tln_documentation, value); }
        }

        /// <summary>
        /// Gets or sets Glossary.
        /// </summary>
        public bool? tln_glossary_flag
        {
            get { return GetField<bool?>(FenladexTranslationsVFields.Current.tln_glossary_flag); }
            set { SetField(FenladexTranslationsVFields.Current.tln_glossary_flag, value); }
        }

        /// <summary>
        /// Gets or sets Translation M..
        /// </summary>
        public decimal? tln_id
        {
            // This is the row's own identifier, but the class does not enforce uniqueness.
            // Duplicate tln_id values would only be rejected, if at all, by the store.
            get { return GetField<decimal?>(FenladexTranslationsVFields.Current.tln_id); }
            set { SetField(FenladexTranslationsVFields.Current.tln_id, value); }
        }

        /// <summary>
        /// Gets or sets Label.
        /// </summary>
        public string tln_label
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_label); }
            set { SetField(FenladexTranslationsVFields.Current.tln_label, value); }
        }

        /// <summary>
        /// Gets or sets Language Independent.
        /// </summary>
        public bool? tln_language_independent_flag
        {
            get { return GetField<bool?>(FenladexTranslationsVFields.Current.tln_language_independent_flag); }
            set { SetField(FenladexTranslationsVFields.Current.tln_language_independent_flag, value); }
        }

        /// <summary>
        /// Gets or sets Translation Name.
        /// </summary>
        public string tln_nk
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_nk); }
            set { SetField(FenladexTranslationsVFields.Current.tln_nk, value); }
        }

        /// <summary>
        /// Gets or sets Original System Group.
        /// </summary>
        public string tln_orig_system_group
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_orig_system_group); }
            set { SetField(FenladexTranslationsVFields.Current.tln_orig_system_group, value); }
        }

        /// <summary>
        /// Gets or sets Original System Reference.
        /// </summary>
        public string tln_orig_system_reference
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_orig_system_reference); }
            set { SetField(FenladexTranslationsVFields.Current.tln_orig_system_reference, value); }
        }

        /// <summary>
        /// Gets or sets Resource Code.
        /// </summary>
        public string tln_resource_code
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_resource_code); }
            set { SetField(FenladexTranslationsVFields.Current.tln_resource_code, value); }
        }

        /// <summary>
        /// Gets or sets Resource-Based.
        /// </summary>
        public bool? tln_resource_flag
        {
            get { return GetField<bool?>(FenladexTranslationsVFields.Current.tln_resource_flag); }
            set { SetField(FenladexTranslationsVFields.Current.tln_resource_flag, value); }
        }

        /// <summary>
        /// Gets or sets TLN's Session Created.
        /// </summary>
        public string tln_session_created
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_session_created); }
            set { SetField(FenladexTranslationsVFields.Current.tln_session_created, value); }
        }

        /// <summary>
        /// Gets or sets TLN's Session Updated.
        /// </summary>
        public string tln_session_updated
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_session_updated); }
            set { SetField(FenladexTranslationsVFields.Current.tln_session_updated, value); }
        }

        /// <summary>
        /// Gets or sets Translation Text.
        /// </summary>
        public string tln_text
        {
            // The text, text_2 to text_4 and unescaped text are separate columns. Setting tln_text
            // does not update tln_text_unesc.
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_text); }
            set { SetField(FenladexTranslationsVFields.Current.tln_text, value); }
        }

        /// <summary>
        /// Gets or sets Text 2.
        /// </summary>
        public string tln_text_2
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_text_2); }
            set { SetField(FenladexTranslationsVFields.Current.tln_text_2, value); }
        }

        /// <summary>
        /// Gets or sets Text 3.
        /// </summary>
        public string tln_text_3
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_text_3); }
            set { SetField(FenladexTranslationsVFields.Current.tln_text_3, value); }
        }

        /// <summary>
        /// Gets or sets Text 4.
        /// </summary>
        public string tln_text_4
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_text_4); }
            set { SetField(FenladexTranslationsVFields.Current.tln_text_4, value); }
        }

        /// <summary>
        /// Gets or sets Translation Unescaped.
        /// </summary>
        public string tln_text_unesc
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_text_unesc); }
            set { SetField(FenladexTranslationsVFields.Current.tln_text_unesc, value); }
        }

        /// <summary>
        /// Gets or sets DB Transaction Created.
        /// </summary>
        public decimal? tln_transaction_created
        {
            // Transaction markers are decimal?, a null meaning no transaction was recorded in the
            // view row.
            get { return GetField<decimal?>(FenladexTranslationsVFields.Current.tln_transaction_created); }
            set { SetField(FenladexTranslationsVFields.Current.tln_transaction_created, value); }
        }

        /// <summary>
        /// Gets or sets DB Transaction Updated.
        /// </summary>
        public decimal? tln_transaction_updated
        {
            get { return GetField<decimal?>(FenladexTranslationsVFields.Current.tln_transaction_updated); }
            set { SetField(FenladexTranslationsVFields.Current.tln_transaction_updated, value); }
        }

        /// <summary>
        /// Gets or sets Translateable Parts.
        /// </summary>
        public bool? tln_translateable_parts_flag
        {
            get { return GetField<bool?>(FenladexTranslationsVFields.Current.tln_translateable_parts_flag); }
            set { SetField(FenladexTranslationsVFields.Current.tln_translateable_parts_flag, value); }
        }

        /// <summary>
        /// Gets or sets Updated By.
        /// </summary>
        public string tln_updated_by
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_updated_by); }
            set { SetField(FenladexTranslationsVFields.Current.tln_updated_by, value); }
        }

        /// <summary>
        /// Gets or sets Updated In.
        /// </summary>
        public string tln_updated_in
        {
            get { return GetField<string>(FenladexTranslationsVFields.Current.tln_updated_in); }
            set { SetField(FenladexTranslationsVFields.Current.tln_updated_in, value); }
        }
    }
}
