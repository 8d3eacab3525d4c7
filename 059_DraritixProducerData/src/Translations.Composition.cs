/*
 * Gives the partial Translations class a set of read-only string properties, each returning what
 * GetTranslation yields for one fixed key literal. There is no field or cache, so every property
 * read is a fresh lookup, and the text follows whatever GetTranslation returns at that moment. The
 * getters share no state and need no order of calls. Because the type is partial, these properties
 * join those of every other fragment in one class, so no property name here may be declared in
 * another fragment, or the class will not compile.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the Composition engine (054) reads and that no other fragment of this class holds. As in the
    /// plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// ExpressionTokenMalformed and UnknownCasingValueForChange use mixed case, where every
        /// other key in this fragment is lower case with underscores. The string literal repeats
        /// the property name character for character, but it is a plain string, so the compiler
        /// will not notice if a rename changes one and not the other.
        /// </summary>
        public string ExpressionTokenMalformed
        {
            // The getter returns the GetTranslation result as is, with no null check or fallback,
            // so a null or empty text for this key reaches the caller unchanged.
            get { return GetTranslation("ExpressionTokenMalformed"); }
        }

        public string UnknownCasingValueForChange
        {
            get { return GetTranslation("UnknownCasingValueForChange"); }
        }

        /// <summary>
        /// fenladex_block and fenladex_blocks further down are two separate keys. Neither getter
        /// derives its text from the other, so a caller that wants the other wording must read the
        /// other property.
        /// </summary>
        public string fenladex_block
        {
            get { return GetTranslation("fenladex_block"); }
        }

        public string fenladex_cannot_edit_restricted_document
        {
            get { return GetTranslation("fenladex_cannot_edit_restricted_document"); }
        }

        /// <summary>
        /// The Control fragment holds fenladex_cannot_evaluate_formula_par1, which is a different
        /// key. The two are looked up independently, so editing the text behind one leaves the
        /// other as it was.
        /// </summary>
        public string fenladex_cannot_evaluate_formula
        {
            get { return GetTranslation("fenladex_cannot_evaluate_formula"); }
        }

        public string fenladex_cannot_find_hook_file
        {
            get { return GetTranslation("fenladex_cannot_find_hook_file"); }
        }

        public string fenladex_cannot_find_parameter
        {
            get { return GetTranslation("fenladex_cannot_find_parameter"); }
        }

        public string fenladex_checking_compatibility
        {
            get { return GetTranslation("fenladex_checking_compatibility"); }
        }

        public string fenladex_checking_license
        {
            get { return GetTranslation("fenladex_checking_license"); }
        }

        public string fenladex_composition_cannot_find_field
        {
            get { return GetTranslation("fenladex_composition_cannot_find_field"); }
        }

        public string fenladex_composition_cannot_find_parameter
        {
            get { return GetTranslation("fenladex_composition_cannot_find_parameter"); }
        }

        public string fenladex_composition_need_to_upgrade_restricted_document
        {
            get { return GetTranslation("fenladex_composition_need_to_upgrade_restricted_document"); }
        }

        public string fenladex_composition_repository_outdated_upgrade
        {
            get { return GetTranslation("fenladex_composition_repository_outdated_upgrade"); }
        }

        /// <summary>
        /// fenladex_control_version_to_old_for_model in the Control fragment is a separate key with
        /// its own lookup, so the two texts can differ even though the key names share most of
        /// their wording.
        /// </summary>
        public string fenladex_composition_version_to_old_for_model
        {
            get { return GetTranslation("fenladex_composition_version_to_old_for_model"); }
        }

        public string fenladex_could_not_convert_database
        {
            get { return GetTranslation("fenladex_could_not_convert_database"); }
        }

        public string fenladex_could_not_read_or_upgrade_central_model
        {
            get { return GetTranslation("fenladex_could_not_read_or_upgrade_central_model"); }
        }

        public string fenladex_document_property
        {
            get { return GetTranslation("fenladex_document_property"); }
        }

        public string fenladex_select_block_select_from_select_where
        {
            get { return GetTranslation("fenladex_select_block_select_from_select_where"); }
        }

        /// <summary>
        /// generic_required_value_format, the caption_ keys, name and user_key_name carry no
        /// fenladex_ prefix. The getters treat them no differently and pass each literal through
        /// unchanged.
        /// </summary>
        public string generic_required_value_format
        {
            get { return GetTranslation("generic_required_value_format"); }
        }

        public string fenladex_composition_select_model_form
        {
            get { return GetTranslation("fenladex_composition_select_model_form"); }
        }

        public string fenladex_central_model_password_form
        {
            get { return GetTranslation("fenladex_central_model_password_form"); }
        }

        public string fenladex_connect_supertip
        {
            get { return GetTranslation("fenladex_connect_supertip"); }
        }

        public string fenladex_confirm_delete_model
        {
            get { return GetTranslation("fenladex_confirm_delete_model"); }
        }

        public string fenladex_create_foreach_block
        {
            get { return GetTranslation("fenladex_create_foreach_block"); }
        }

        public string fenladex_block_has_no_fields
        {
            get { return GetTranslation("fenladex_block_has_no_fields"); }
        }

        public string fenladex_current_value
        {
            get { return GetTranslation("fenladex_current_value"); }
        }

        public string fenladex_all_values
        {
            get { return GetTranslation("fenladex_all_values"); }
        }

        public string fenladex_customizations
        {
            get { return GetTranslation("fenladex_customizations"); }
        }

        public string caption_datatype
        {
            get { return GetTranslation("caption_datatype"); }
        }

        public string caption_defaultvalue
        {
            get { return GetTranslation("caption_defaultvalue"); }
        }

        public string caption_description
        {
            get { return GetTranslation("caption_description"); }
        }

        public string caption_direction
        {
            get { return GetTranslation("caption_direction"); }
        }

        /// <summary>
        /// The properties here are not in alphabetical order. The order has no effect, since each
        /// getter names its own key and none depends on another.
        /// </summary>
        public string fenladex_arabic
        {
            get { return GetTranslation("fenladex_arabic"); }
        }

        public string fenladex_blocks
        {
            get { return GetTranslation("fenladex_blocks"); }
        }

        public string fenladex_cannot_save_should_exit
        {
            get { return GetTranslation("fenladex_cannot_save_should_exit"); }
        }

        public string fenladex_changes_saved
        {
            get { return GetTranslation("fenladex_changes_saved"); }
        }

        public string fenladex_chinese
        {
            get { return GetTranslation("fenladex_chinese"); }
        }

        public string fenladex_composition_central_model
        {
            get { return GetTranslation("fenladex_composition_central_model"); }
        }

        public string fenladex_composition_specify_master_model
        {
            get { return GetTranslation("fenladex_composition_specify_master_model"); }
        }

        public string fenladex_confirm_close_before_save_model
        {
            get { return GetTranslation("fenladex_confirm_close_before_save_model"); }
        }

        public string fenladex_csharp
        {
            get { return GetTranslation("fenladex_csharp"); }
        }

        public string fenladex_document_properties
        {
            get { return GetTranslation("fenladex_document_properties"); }
        }

        public string fenladex_export_model
        {
            get { return GetTranslation("fenladex_export_model"); }
        }

        /// <summary>
        /// fenladex_model and fenladex_control_model are distinct keys in different fragments, and
        /// each is resolved by its own GetTranslation call.
        /// </summary>
        public string fenladex_model
        {
            get { return GetTranslation("fenladex_model"); }
        }

        public string fenladex_model_editor_form
        {
            get { return GetTranslation("fenladex_model_editor_form"); }
        }

        /// <summary>
        /// fenladex_save_wa has a counterpart, fenladex_control_save_wa, in the Control fragment.
        /// They are separate keys, and changing the text for one does not touch the other.
        /// </summary>
        public string fenladex_save_wa
        {
            get { return GetTranslation("fenladex_save_wa"); }
        }

        /// <summary>
        /// The property is named name in lower case, exactly as its key. C# member names are
        /// case-sensitive, so callers must use this spelling, and a member called Name would be a
        /// separate member of the class.
        /// </summary>
        public string name
        {
            get { return GetTranslation("name"); }
        }

        public string user_key_name
        {
            get { return GetTranslation("user_key_name"); }
        }

        public string fenladex_composition_model_repository_form
        {
            get { return GetTranslation("fenladex_composition_model_repository_form"); }
        }

        public string fenladex_cannot_find_block_error_message
        {
            get { return GetTranslation("fenladex_cannot_find_block_error_message"); }
        }

        public string fenladex_processing_subelement_in_main_element
        {
            get { return GetTranslation("fenladex_processing_subelement_in_main_element"); }
        }

        public string fenladex_done_processing
        {
            get { return GetTranslation("fenladex_done_processing"); }
        }

        /// <summary>
        /// The add getters at the end follow the same pattern as the rest. A new key needs one more
        /// getter whose literal matches its property name, added to only one fragment of the class.
        /// </summary>
        public string fenladex_add_block
        {
            get { return GetTranslation("fenladex_add_block"); }
        }

        public string fenladex_add_field
        {
            get { return GetTranslation("fenladex_add_field"); }
        }

        public string fenladex_add_parameter
        {
            get { return GetTranslation("fenladex_add_parameter"); }
        }

        public string fenladex_add_hook
        {
            get { return GetTranslation("fenladex_add_hook"); }
        }

        public string fenladex_add_document_property
        {
            get { return GetTranslation("fenladex_add_document_property"); }
        }

        public string fenladex_add_resource
        {
            get { return GetTranslation("fenladex_add_resource"); }
        }
    }
}
