using System;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// This class contains the translations of object and property names for every culture.
    /// </summary>
    public partial class Translations: Draritix.Data.TranslationsBase
	{
        
        /// <summary>
        /// Whether focus is retained on the control that generated a validation error after leaving it.
        /// </summary>
        public string fenladex_ug_validationsettings_p_retainfocusonerror
        {
            // Nothing is cached in this getter; every read calls GetTranslation again, so the text
            // follows whatever culture is current at the moment of reading, not when the object
            // was created.
            get
            {
                // The key is a literal that happens to equal the property name. Renaming the
                // property does not rename the key, so the translation store and this string must
                // be changed together, or the lookup will use a key the store no longer holds.
                return GetTranslation("fenladex_ug_validationsettings_p_retainfocusonerror");                
            }
        }
        
        /// <summary>
        /// Gets or sets the validation group to which the control associated with the attached <see cref="ValidationSettings"/> instance belongs.
        /// </summary>
        public string fenladex_ug_validationsettings_p_validationgroup
        {
            get
            {
                return GetTranslation("fenladex_ug_validationsettings_p_validationgroup");                
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the property or field on the data object that corresponds to the field of the control associated with the attached <see cref="ValidationSettings"/> instance.
        /// </summary>
        public string fenladex_ug_validationsettings_p_validationpropertyname
        {
            get
            {
                return GetTranslation("fenladex_ug_validationsettings_p_validationpropertyname");                
            }
        }
        
        /// <summary>
        /// Specifies the point in the data entry process at which the data entered in a control will be validated.
        /// </summary>
        public string fenladex_ug_validationsettings_p_validationtrigger
        {
            get
            {
                return GetTranslation("fenladex_ug_validationsettings_p_validationtrigger");                
            }
        }
        
        /// <summary>
        /// Returns a string containing the values of the properties of the <see cref="ValidationSettings"/> object.
        /// </summary>
        public string fenladex_ug_validationsettings_tostring_enabled
        {
            get
            {
                // This key and the isrequired key below share one summary but are looked up
                // separately, so each can carry its own translated text.
                return GetTranslation("fenladex_ug_validationsettings_tostring_enabled");                
            }
        }
        
        /// <summary>
        /// Returns a string containing the values of the properties of the <see cref="ValidationSettings"/> object.
        /// </summary>
        public string fenladex_ug_validationsettings_tostring_isrequired
        {
            get
            {
                return GetTranslation("fenladex_ug_validationsettings_tostring_isrequired");                
            }
        }
        
        /// <summary>
        /// Called in Validate() to raise an exception if there is no associated UltraValidator.
        /// </summary>
        public string fenladex_ug_validatorgroup_exception_validate_noassociatedultravalidator
        {
            get
            {
                return GetTranslation("fenladex_ug_validatorgroup_exception_validate_noassociatedultravalidator");                
            }
        }
        
        /// <summary>
        /// When true, the editor has an underlying value that cannot be converted to a valid value using the mask.
        /// </summary>
        public string fenladex_ug_value_in_the_editor_is_not_valid
        {
            get
            {
                return GetTranslation("fenladex_ug_value_in_the_editor_is_not_valid");                
            }
        }
        
        /// <summary>
        /// Venezuela Standard Time (UTC-04:00)
        /// </summary>
        public string fenladex_ug_venezuela_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_venezuela_standard_time");                
            }
        }
        
        /// <summary>
        /// Vertical coordinate in the row-layout.
        /// </summary>
        public string fenladex_ug_vertical_coordinate_in_the_row_layout
        {
            get
            {
                return GetTranslation("fenladex_ug_vertical_coordinate_in_the_row_layout");                
            }
        }
        
        /// <summary>
        /// Vertical span of the cell.
        /// </summary>
        public string fenladex_ug_vertical_span_of_the_cell
        {
            get
            {
                return GetTranslation("fenladex_ug_vertical_span_of_the_cell");                
            }
        }
        
        /// <summary>
        /// Vertical weight of the cell.
        /// </summary>
        public string fenladex_ug_vertical_weight_of_the_cell
        {
            get
            {
                return GetTranslation("fenladex_ug_vertical_weight_of_the_cell");                
            }
        }
        
        /// <summary>
        /// Violates not null constraint.
        /// </summary>
        public string fenladex_ug_violatesnullable_error_message
        {
            get
            {
                return GetTranslation("fenladex_ug_violatesnullable_error_message");                
            }
        }
        
        /// <summary>
        /// Vladivostok Standard Time (UTC+11:00)
        /// </summary>
        public string fenladex_ug_vladivostok_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_vladivostok_standard_time");                
            }
        }
        
        /// <summary>
        /// W. Australia Standard Time (UTC+08:00)
        /// </summary>
        public string fenladex_ug_w__australia_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_w__australia_standard_time");                
            }
        }
        
        /// <summary>
        /// W. Central Africa Standard Time (UTC+01:00)
        /// </summary>
        public string fenladex_ug_w__central_africa_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_w__central_africa_standard_time");                
            }
        }
        
        /// <summary>
        /// West Asia Standard Time (UTC+05:00)
        /// </summary>
        public string fenladex_ug_west_asia_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_west_asia_standard_time");                
            }
        }
        
        /// <summary>
        /// West Pacific Standard Time (UTC+10:00)
        /// </summary>
        public string fenladex_ug_west_pacific_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_west_pacific_standard_time");                
            }
        }
        
        /// <summary>
        /// W. Europe Standard Time (UTC+01:00)
        /// </summary>
        public string fenladex_ug_w__europe_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_w__europe_standard_time");                
            }
        }
        
        /// <summary>
        /// Whether the user is allowed to resize the cell.
        /// </summary>
        public string fenladex_ug_whether_the_user_is_allowed_to_resize_the_cell
        {
            get
            {
                return GetTranslation("fenladex_ug_whether_the_user_is_allowed_to_resize_the_cell");                
            }
        }
        
        /// <summary>
        /// Whether the user is allowed to resize the cells in row-layout mode.
        /// </summary>
        public string fenladex_ug_whether_the_user_is_allowed_to_resize_the_cells_in_row_layout_mode
        {
            get
            {
                return GetTranslation("fenladex_ug_whether_the_user_is_allowed_to_resize_the_cells_in_row_layout_mode");                
            }
        }
        
        /// <summary>
        /// Whether the user is allowed to resize the label.
        /// </summary>
        public string fenladex_ug_whether_the_user_is_allowed_to_resize_the_label
        {
            get
            {
                return GetTranslation("fenladex_ug_whether_the_user_is_allowed_to_resize_the_label");                
            }
        }
        
        /// <summary>
        /// Whether the user is allowed to resize the labels in row-layout mode.
        /// </summary>
        public string fenladex_ug_whether_the_user_is_allowed_to_resize_the_labels_in_row_layout_mode
        {
            get
            {
                return GetTranslation("fenladex_ug_whether_the_user_is_allowed_to_resize_the_labels_in_row_layout_mode");                
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether data error icons should be displayed.
        /// </summary>
        public string fenladex_ug_whether_to_make_use_of_idataerrorinfo_to_display_data_error_icons
        {
            get
            {
                return GetTranslation("fenladex_ug_whether_to_make_use_of_idataerrorinfo_to_display_data_error_icons");                
            }
        }
        
        /// <summary>
        /// Width of the row selectors when shown; width of 0 means no row selectors.
        /// </summary>
        public string fenladex_ug_width_of_the_row_selectors
        {
            get
            {
                return GetTranslation("fenladex_ug_width_of_the_row_selectors");                
            }
        }
        
        /// <summary>
        /// Expand outlook group by.
        /// </summary>
        public string fenladex_ug_winscheduleaccessibleobject_defaultaction_doubleclick
        {
            get
            {
                return GetTranslation("fenladex_ug_winscheduleaccessibleobject_defaultaction_doubleclick");                
            }
        }
        
        /// <summary>
        /// The table '{0}' has more than 63 columns. Only the first 63 columns will be exported.
        /// </summary>
        public string fenladex_ug_worddocumentwriter_toomanycolumns
        {
            // The translated text must keep the {0} placeholder, which the caller fills with the
            // table name. The limit of 63 is only part of the message here; nothing in this getter
            // enforces it.
            get
            {
                return GetTranslation("fenladex_ug_worddocumentwriter_toomanycolumns");                
            }
        }
        
        /// <summary>
        /// Yakutsk Standard Time (UTC+09:00)
        /// </summary>
        public string fenladex_ug_yakutsk_standard_time
        {
            get
            {
                return GetTranslation("fenladex_ug_yakutsk_standard_time");                
            }
        }
        
        /// <summary>
        /// Scroll buttons
        /// </summary>
        public string fenladex_ug_yearscrollbuttonuielement_accessibility_displayname
        {
            get
            {
                return GetTranslation("fenladex_ug_yearscrollbuttonuielement_accessibility_displayname");                
            }
        }
        
        /// <summary>
        /// Scroll through years
        /// </summary>
        public string fenladex_ug_yearscrollbuttonuielement_tooltiptext
        {
            get
            {
                return GetTranslation("fenladex_ug_yearscrollbuttonuielement_tooltiptext");                
            }
        }
        
        /// <summary>
        /// Year-to-date
        /// </summary>
        public string fenladex_ug_year_to_date
        {
            get
            {
                return GetTranslation("fenladex_ug_year_to_date");                
            }
        }
        
        /// <summary>
        /// Yesterday
        /// </summary>
        public string fenladex_ug_yesterday
        {
            get
            {
                return GetTranslation("fenladex_ug_yesterday");                
            }
        }
        
        /// <summary>
        /// You have selected {0} rows for deletion.\nChoose Yes to delete the rows or No to exit without deleting the rows.
        /// </summary>
        public string fenladex_ug_you_have_selected_rows_for_deletion_choose_yes_to_delete_the_rows_or_no_to_exit
        {
            get
            {
                // Plural form, where {0} is the row count and the line break splits the question
                // from the choice. Each translation must keep {0} and the break.
                return GetTranslation("fenladex_ug_you_have_selected_rows_for_deletion_choose_yes_to_delete_the_rows_or_no_to_exit");                
            }
        }
        
        /// <summary>
        /// You have selected 1 row for deletion.\nChoose Yes to delete the row or No to exit without deleting the row.
        /// </summary>
        public string fenladex_ug_you_have_selected_1_row_for_deletion_choose_yes_to_delete_the_row_or_no_to_exit
        {
            get
            {
                // Kept as a separate key from the plural message so that each culture can word the
                // single-row case in its own grammar, rather than inserting 1 into the plural
                // text.
                return GetTranslation("fenladex_ug_you_have_selected_1_row_for_deletion_choose_yes_to_delete_the_row_or_no_to_exit");                
            }
        }
        
        /// <summary>
        /// (0 items)
        /// </summary>
        public string fenladex_ug_0_items
        {
            get
            {
                // The count 0 is fixed inside the text itself; this is not a format string.
                return GetTranslation("fenladex_ug_0_items");                
            }
        }
        
        /// <summary>
        /// (0, row 1)
        /// </summary>
        public string fenladex_ug_0_row_1
        {
            get
            {
                // As with the entry above, the digits are literal text and are not filled in by a
                // caller.
                return GetTranslation("fenladex_ug_0_row_1");                
            }
        }
        
        /// <summary>
        /// Uighur
        /// </summary>
        public string fenladex_uighur
        {
            get
            {
                return GetTranslation("fenladex_uighur");                
            }
        }
        
        /// <summary>
        /// Ukrainian
        /// </summary>
        public string fenladex_ukrainian
        {
            get
            {
                return GetTranslation("fenladex_ukrainian");                
            }
        }
        
        /// <summary>
        /// unchanged
        /// </summary>
        public string fenladex_unchanged
        {
            get
            {
                return GetTranslation("fenladex_unchanged");                
            }
        }
        
        /// <summary>
        /// uncomment block
        /// </summary>
        public string fenladex_uncomment_block
        {
            get
            {
                return GetTranslation("fenladex_uncomment_block");                
            }
        }
        
        /// <summary>
        /// UNCOMPRESSED_MB
        /// </summary>
        public string fenladex_uncompressed_mb
        {
            get
            {
                return GetTranslation("fenladex_uncompressed_mb");                
            }
        }
        
        /// <summary>
        /// undetermined
        /// </summary>
        public string fenladex_undetermined_sc
        {
            get
            {
                return GetTranslation("fenladex_undetermined_sc");                
            }
        }
        
        /// <summary>
        /// Undo
        /// </summary>
        public string fenladex_undo
        {
            get
            {
                // This key and fenladex_undo_label below currently read the same, but they are
                // distinct keys, so a culture may translate them differently; merging them would
                // change those translations.
                return GetTranslation("fenladex_undo");                
            }
        }
        
        /// <summary>
        /// Undo
        /// </summary>
        public string fenladex_undo_label
        {
            get
            {
                return GetTranslation("fenladex_undo_label");                
            }
        }
        
        /// <summary>
        /// unexpected HTTP content type
        /// </summary>
        public string fenladex_unexpected_http_content_type
        {
            get
            {
                return GetTranslation("fenladex_unexpected_http_content_type");                
            }
        }
        
        /// <summary>
        /// Unique
        /// </summary>
        public string fenladex_unique
        {
            get
            {
                return GetTranslation("fenladex_unique");                
            }
        }
        
        /// <summary>
        /// Unique Flag
        /// </summary>
        public string fenladex_unique_flag
        {
            get
            {
                return GetTranslation("fenladex_unique_flag");                
            }
        }
        
        /// <summary>
        /// Unique Flags
        /// </summary>
        public string fenladex_unique_flags
        {
            get
            {
                return GetTranslation("fenladex_unique_flags");                
            }
        }
        
        /// <summary>
        /// Unique ID
        /// </summary>
        public string fenladex_unique_id
        {
            get
            {
                return GetTranslation("fenladex_unique_id");                
            }
        }
        
        /// <summary>
        /// unique values
        /// </summary>
        public string fenladex_unique_values
        {
            get
            {
                return GetTranslation("fenladex_unique_values");                
            }
        }
        
        /// <summary>
        /// Unknown ACTION_CONTEXT_SETTINGS:
        /// </summary>
        public string fenladex_unknown_action_context_settings
        {
            get
            {
                // The text ends in a colon, so callers are expected to append the unknown value
                // after it; translations should keep the colon at the end.
                return GetTranslation("fenladex_unknown_action_context_settings");                
            }
        }
        
        /// <summary>
        /// Unknown authentication method.
        /// </summary>
        public string fenladex_unknown_authentication_method
        {
            get
            {
                return GetTranslation("fenladex_unknown_authentication_method");                
            }
        }
        
        /// <summary>
        /// Unknown DISPLAYCONTROL on DETAILSPANEBASE: {0}
        /// </summary>
        public string fenladex_unknown_displaycontrol_on_detailspanebase
        {
            get
            {
                // {0} receives the unrecognised display control. Translations must keep exactly
                // one placeholder, or formatting will misplace or drop the value.
                return GetTranslation("fenladex_unknown_displaycontrol_on_detailspanebase");                
            }
        }
        
        /// <summary>
        /// Unknown DISPLAYCONTROL on LISTBASE: {0}
        /// </summary>
        public string fenladex_unknown_displaycontrol_on_listbase
        {
            get
            {
                // This message has the same shape as the one above, for the list base; its {0}
                // must likewise be kept.
                return GetTranslation("fenladex_unknown_displaycontrol_on_listbase");                
            }
        }
        
        /// <summary>
        /// Unknown entity: '{0}', subject id: '{1}'.
        /// </summary>
        public string fenladex_unknown_entity_nk_par2
        {
            get
            {
                // The message takes two arguments: {0} is the entity and {1} is the subject id.
                // Translations may reorder them, but they must keep both indices.
                return GetTranslation("fenladex_unknown_entity_nk_par2");                
            }
        }
        
        /// <summary>
        /// Unknown machine.
        /// </summary>
        public string fenladex_unknown_machine
        {
            get
            {
                return GetTranslation("fenladex_unknown_machine");                
            }
        }
        
        /// <summary>
        /// Unknown, only visible for system administrators
        /// </summary>
        public string fenladex_unknown_sc
        {
            get
            {
                return GetTranslation("fenladex_unknown_sc");                
            }
        }
        
        /// <summary>
        /// unknown
        /// </summary>
        public string fenladex_unknown_user
        {
            get
            {
                return GetTranslation("fenladex_unknown_user");                
            }
        }
        
        /// <summary>
        /// unofficial release
        /// </summary>
        public string fenladex_unofficial_release
        {
            get
            {
                return GetTranslation("fenladex_unofficial_release");                
            }
        }
        
        /// <summary>
        /// unpublished version
        /// </summary>
        public string fenladex_unpublished_version
        {
            get
            {
                return GetTranslation("fenladex_unpublished_version");                
            }
        }
        
        /// <summary>
        /// You have unsaved changes.
        /// </summary>
        public string fenladex_unsaved_changes
        {
            get
            {
                return GetTranslation("fenladex_unsaved_changes");                
            }
        }
        
        /// <summary>
        /// There are unsent error messages. Do you wish to cancel copying now?
        /// </summary>
        public string fenladex_unsent_error_messages
        {
            get
            {
                return GetTranslation("fenladex_unsent_error_messages");                
            }
        }
        
        /// <summary>
        /// Unsupported column type
        /// </summary>
        public string fenladex_unsupported_column_type
        {
            get
            {
                return GetTranslation("fenladex_unsupported_column_type");                
            }
        }
        
        /// <summary>
        /// Update
        /// </summary>
        public string fenladex_update
        {
            get
            {
                return GetTranslation("fenladex_update");                
            }
        }
        
        /// <summary>
        /// Updated at
        /// </summary>
        public string fenladex_updated_at
        {
            get
            {
                return GetTranslation("fenladex_updated_at");                
            }
        }
        
        /// <summary>
        /// Updated by
        /// </summary>
        public string fenladex_updated_by
        {
            get
            {
                return GetTranslation("fenladex_updated_by");                
            }
        }
        
        /// <summary>
        /// Updated in
        /// </summary>
        public string fenladex_updated_in
        {
            get
            {
                return GetTranslation("fenladex_updated_in");                
            }
        }
        
        /// <summary>
        /// Updated interface at
        /// </summary>
        public string fenladex_updated_interface_at
        {
            get
            {
                return GetTranslation("fenladex_updated_interface_at");                
            }
        }
        
        /// <summary>
        /// Update Flag
        /// </summary>
        public string fenladex_update_flag
        {
            get
            {
                return GetTranslation("fenladex_update_flag");                
            }
        }
        
        /// <summary>
        /// Update Flags
        /// </summary>
        public string fenladex_update_flags
        {
            get
            {
                return GetTranslation("fenladex_update_flags");                
            }
        }
        
        /// <summary>
        /// Update is not allowed.
        /// </summary>
        public string fenladex_update_is_not_allowed
        {
            get
            {
                return GetTranslation("fenladex_update_is_not_allowed");                
            }
        }
        
        /// <summary>
        /// update
        /// </summary>
        public string fenladex_update_sc
        {
            get
            {
                return GetTranslation("fenladex_update_sc");                
            }
        }
        
        /// <summary>
        /// Upgrade model
        /// </summary>
        public string fenladex_upgrade_model
        {
            get
            {
                return GetTranslation("fenladex_upgrade_model");                
            }
        }
        
        /// <summary>
        /// upgrade to latest
        /// </summary>
        public string fenladex_upgrade_to_latest
        {
            get
            {
                return GetTranslation("fenladex_upgrade_to_latest");                
            }
        }
        
        /// <summary>
        /// UPLOADFILE
        /// </summary>
        public string fenladex_uploadfile
        {
            get
            {
                return GetTranslation("fenladex_uploadfile");                
            }
        }
        
        /// <summary>
        /// uploading block
        /// </summary>
        public string fenladex_uploading_block
        {
            get
            {
                return GetTranslation("fenladex_uploading_block");                
            }
        }
        
        /// <summary>
        /// UPLOAD_ONLY
        /// </summary>
        public string fenladex_upload_only
        {
            get
            {
                return GetTranslation("fenladex_upload_only");                
            }
        }
        
        /// <summary>
        /// True = the file is uploaded only and not synchronized, since it may be too large or contain a large number of files.
        /// </summary>
        public string fenladex_upload_only_supertip
        {
            get
            {
                return GetTranslation("fenladex_upload_only_supertip");                
            }
        }
        
        /// <summary>
        /// Upload order
        /// </summary>
        public string fenladex_upload_order
        {
            get
            {
                return GetTranslation("fenladex_upload_order");                
            }
        }
        
        /// <summary>
        /// upper case
        /// </summary>
        public string fenladex_upper_case
        {
            get
            {
                return GetTranslation("fenladex_upper_case");                
            }
        }
        
        /// <summary>
        /// Urdu
        /// </summary>
        public string fenladex_urdu
        {
            get
            {
                return GetTranslation("fenladex_urdu");                
            }
        }
        
        /// <summary>
        /// URE
        /// </summary>
        public string fenladex_ure
        {
            get
            {
                return GetTranslation("fenladex_ure");                
            }
        }
        
        /// <summary>
        /// All VSBs
        /// </summary>
        public string fenladex_ure_all
        {
            get
            {
                return GetTranslation("fenladex_ure_all");                
            }
        }
        
        /// <summary>
        /// URL
        /// </summary>
        public string fenladex_url
        {
            get
            {
                return GetTranslation("fenladex_url");                
            }
        }
        
        /// <summary>
        /// Usable in UI Flag
        /// </summary>
        public string fenladex_usable_in_ui_flag
        {
            get
            {
                return GetTranslation("fenladex_usable_in_ui_flag");                
            }
        }
        
        /// <summary>
        /// Usable in UI Flags
        /// </summary>
        public string fenladex_usable_in_ui_flags
        {
            get
            {
                return GetTranslation("fenladex_usable_in_ui_flags");                
            }
        }
        
        /// <summary>
        /// Usage Information Panel
        /// </summary>
        public string fenladex_usage_information_panel_form
        {
            get
            {
                return GetTranslation("fenladex_usage_information_panel_form");                
            }
        }
        
        /// <summary>
        /// Usage mode
        /// </summary>
        public string fenladex_usage_mode
        {
            get
            {
                return GetTranslation("fenladex_usage_mode");                
            }
        }
        
        /// <summary>
        /// used
        /// </summary>
        public string fenladex_used
        {
            get
            {
                return GetTranslation("fenladex_used");                
            }
        }
        
        /// <summary>
        /// used business objects
        /// </summary>
        public string fenladex_used_by_business_objects
        {
            get
            {
                return GetTranslation("fenladex_used_by_business_objects");                
            }
        }
        
        /// <summary>
        /// used by reference constraints
        /// </summary>
        public string fenladex_used_by_ref_constraints
        {
            get
            {
                return GetTranslation("fenladex_used_by_ref_constraints");                
            }
        }
        
        /// <summary>
        /// used by view columns
        /// </summary>
        public string fenladex_used_by_view_columns
        {
            get
            {
                return GetTranslation("fenladex_used_by_view_columns");                
            }
        }
        
        /// <summary>
        /// User
        /// </summary>
        public string fenladex_user
        {
            get
            {
                return GetTranslation("fenladex_user");                
            }
        }
        
        /// <summary>
        /// User Changeable Flag
        /// </summary>
        public string fenladex_user_changeable_flag
        {
            get
            {
                return GetTranslation("fenladex_user_changeable_flag");                
            }
        }
        
        /// <summary>
        /// User Details
        /// </summary>
        public string fenladex_user_details
        {
            get
            {
                return GetTranslation("fenladex_user_details");                
            }
        }
        
        /// <summary>
        /// User Domain
        /// </summary>
        public string fenladex_user_domain
        {
            get
            {
                return GetTranslation("fenladex_user_domain");                
            }
        }
        
        /// <summary>
        /// User list
        /// </summary>
        public string fenladex_user_list
        {
            get
            {
                return GetTranslation("fenladex_user_list");                
            }
        }
        
        /// <summary>
        /// User message
        /// </summary>
        public string fenladex_user_message
        {
            get
            {
                return GetTranslation("fenladex_user_message");                
            }
        }
        
        /// <summary>
        /// User Message
        /// </summary>
        public string fenladex_user_message_l
        {
            get
            {
                return GetTranslation("fenladex_user_message_l");                
            }
        }
        
        /// <summary>
        /// User messages
        /// </summary>
        public string fenladex_user_messages
        {
            get
            {
                return GetTranslation("fenladex_user_messages");                
            }
        }
        
        /// <summary>
        /// User Name
        /// </summary>
        public string fenladex_user_name
        {
            get
            {
                return GetTranslation("fenladex_user_name");                
            }
        }
        
        /// <summary>
        /// User Name Box Mode
        /// </summary>
        public string fenladex_user_name_box_mode
        {
            get
            {
                return GetTranslation("fenladex_user_name_box_mode");                
            }
        }
        
        /// <summary>
        /// User Name on Datepar
        /// </summary>
        public string fenladex_user_name_on_datepar
        {
            get
            {
                return GetTranslation("fenladex_user_name_on_datepar");                
            }
        }
        
        /// <summary>
        /// User Name par LOGIN
        /// </summary>
        public string fenladex_user_namepar_login
        {
            get
            {
                return GetTranslation("fenladex_user_namepar_login");                
            }
        }
        
        /// <summary>
        /// Username and password are mandatory if non ‘windows’ connection type is chosen.
        /// </summary>
        public string fenladex_username_password_connection_mandatory
        {
            get
            {
                // The quotes around windows are typographic characters, so translations and any
                // comparison of this text should not assume ASCII quotes.
                return GetTranslation("fenladex_username_password_connection_mandatory");                
            }
        }
        
        /// <summary>
        /// User Role
        /// </summary>
        public string fenladex_user_role
        {
            get
            {
                return GetTranslation("fenladex_user_role");                
            }
        }
        
        /// <summary>
        /// User Role Details
        /// </summary>
        public string fenladex_user_role_details
        {
            get
            {
                return GetTranslation("fenladex_user_role_details");                
            }
        }
        
        /// <summary>
        /// User role list
        /// </summary>
        public string fenladex_user_role_list
        {
            get
            {
                return GetTranslation("fenladex_user_role_list");                
            }
        }
        
        /// <summary>
        /// User Roles
        /// </summary>
        public string fenladex_user_roles
        {
            get
            {
                return GetTranslation("fenladex_user_roles");                
            }
        }
        
        /// <summary>
        /// Users
        /// </summary>
        public string fenladex_users
        {
            get
            {
                return GetTranslation("fenladex_users");                
            }
        }
        
        /// <summary>
        /// Maximum number of computer users (excl. studio)
        /// </summary>
        public string fenladex_users_comp_max_number
        {
            get
            {
                return GetTranslation("fenladex_users_comp_max_number");                
            }
        }
        
        /// <summary>
        /// Maximum number of external access users
        /// </summary>
        public string fenladex_users_eca_max_number
        {
            get
            {
                return GetTranslation("fenladex_users_eca_max_number");                
            }
        }
        
        /// <summary>
        /// User Segment Dep
        /// </summary>
        public string fenladex_user_segment_dep
        {
            get
            {
                return GetTranslation("fenladex_user_segment_dep");                
            }
        }
        
        /// <summary>
        /// User Segment Deps
        /// </summary>
        public string fenladex_user_segment_deps
        {
            get
            {
                return GetTranslation("fenladex_user_segment_deps");                
            }
        }
        
        /// <summary>
        /// Maximum number of users
        /// </summary>
        public string fenladex_users_max_number
        {
            get
            {
                return GetTranslation("fenladex_users_max_number");                
            }
        }
        
        /// <summary>
        /// Maximum number of mobile users
        /// </summary>
        public string fenladex_users_qt_max_number
        {
            get
            {
                return GetTranslation("fenladex_users_qt_max_number");                
            }
        }
        
        /// <summary>
        /// Maximum number of studio users
        /// </summary>
        public string fenladex_users_studio_max_number
        {
            get
            {
                return GetTranslation("fenladex_users_studio_max_number");                
            }
        }
        
        /// <summary>
        /// Users that may log on more then licensed (number)
        /// </summary>
        public string fenladex_users_that_may_log_on_more_then_licensed_number_par
        {
            get
            {
                // This key ends in _par, like user_namepar_login, and that suffix is part of the
                // key string, so it must stay unchanged.
                return GetTranslation("fenladex_users_that_may_log_on_more_then_licensed_number_par");                
            }
        }
        
        /// <summary>
        /// System user (changes can be made by system administrators only)
        /// </summary>
        public string fenladex_usr
        {
            get
            {
                return GetTranslation("fenladex_usr");                
            }
        }
        
        /// <summary>
        /// Anonymous, System, Void, Standard User, Computer User, External Access User, Mobile User, Studio User.
        /// </summary>
        public string fenladex_usr_all
        {
            get
            {
                // A single text lists all user kinds, so adding or removing a kind means editing
                // every culture's translation of this key.
                return GetTranslation("fenladex_usr_all");                
            }
        }
        
        /// <summary>
        /// USR ID
        /// </summary>
        public string fenladex_usr_id
        {
            get
            {
                return GetTranslation("fenladex_usr_id");                
            }
        }
        
        /// <summary>
        /// USR IDS
        /// </summary>
        public string fenladex_usr_ids
        {
            get
            {
                return GetTranslation("fenladex_usr_ids");                
            }
        }
        
        /// <summary>
        /// Uzbek
        /// </summary>
        public string fenladex_uzbek
        {
            get
            {
                return GetTranslation("fenladex_uzbek");                
            }
        }
        
        /// <summary>
        /// Validate model
        /// </summary>
        public string fenladex_validate_model
        {
            get
            {
                return GetTranslation("fenladex_validate_model");                
            }
        }
        
        /// <summary>
        /// Validations
        /// </summary>
        public string fenladex_validations
        {
            get
            {
                return GetTranslation("fenladex_validations");                
            }
        }
        
        /// <summary>
        /// Valid From
        /// </summary>
        public string fenladex_valid_from
        {
            get
            {
                return GetTranslation("fenladex_valid_from");                
            }
        }
        
        /// <summary>
        /// Valid Till
        /// </summary>
        public string fenladex_valid_till
        {
            get
            {
                return GetTranslation("fenladex_valid_till");                
            }
        }
        
        /// <summary>
        /// VALUE
        /// </summary>
        public string fenladex_value
        {
            get
            {
                return GetTranslation("fenladex_value");                
            }
        }
        
        /// <summary>
        /// VALUE_BLOB
        /// </summary>
        public string fenladex_value_blob
        {
            get
            {
                return GetTranslation("fenladex_value_blob");                
            }
        }
        
        /// <summary>
        /// VALUE_CLOB
        /// </summary>
        public string fenladex_value_clob
        {
            get
            {
                return GetTranslation("fenladex_value_clob");                
            }
        }
        
        /// <summary>
        /// Value of the orig_system_ref represents the metafact without VCN.
        /// </summary>
        public string fenladex_value_natural_key
        {
            get
            {
                // Documentation text for a model attribute rather than a label. The terms it
                // contains, such as orig_system_ref, metafact and VCN, are left as they stand.
                return GetTranslation("fenladex_value_natural_key");                
            }
        }
        
        /// <summary>
        /// Value Orig System Ref
        /// </summary>
        public string fenladex_value_orig_system_ref
        {
            get
            {
                return GetTranslation("fenladex_value_orig_system_ref");                
            }
        }
        
        /// <summary>
        /// Values
        /// </summary>
        public string fenladex_values
        {
            get
            {
                return GetTranslation("fenladex_values");                
            }
        }
        
        /// <summary>
        /// VALUE_XMLTYPE
        /// </summary>
        public string fenladex_value_xmltype
        {
            get
            {
                return GetTranslation("fenladex_value_xmltype");                
            }
        }
        
        /// <summary>
        /// Variables
        /// </summary>
        public string fenladex_variables
        {
            get
            {
                return GetTranslation("fenladex_variables");                
            }
        }
        
        /// <summary>
        /// VBA Total edits / Updates tldeel + delTotal edits / Updates
        /// </summary>
        public string fenladex_vba_total_edits
        {
            get
            {
                return GetTranslation("fenladex_vba_total_edits");                
            }
        }
        
        /// <summary>
        /// VCN
        /// </summary>
        public string fenladex_vcn
        {
            get
            {
                return GetTranslation("fenladex_vcn");                
            }
        }
        
        /// <summary>
        /// This is the Versioned Column Name (VCN) where NMATR = ATTRIBUTE_SEQ_NO.
        /// </summary>
        public string fenladex_vcnatr128_documentation
        {
            get
            {
                // Each VCN attribute has a pair of keys: _documentation holds the explanation and
                // _user_message holds the short name. The number in the key matches the number in
                // the user message, so both keys of a pair must be kept in step.
                return GetTranslation("fenladex_vcnatr128_documentation");                
            }
        }
        
        /// <summary>
        /// VCN_ATTRIBUTE_SEQ_NO_(128)
        /// </summary>
        public string fenladex_vcnatr128_user_message
        {
            get
            {
                // The number in parentheses is part of the displayed name; it is literal text and
                // is not formatted in.
                return GetTranslation("fenladex_vcnatr128_user_message");                
            }
        }
        
        /// <summary>
        /// This is the Versioned Column Name (VCN) where NMATR = TREE_COLUMN.
        /// </summary>
        public string fenladex_vcnatr129_documentation
        {
            get
            {
                return GetTranslation("fenladex_vcnatr129_documentation");                
            }
        }
        
        /// <summary>
        /// VCN_TREE_COLUMN_(129)
        /// </summary>
        public string fenladex_vcnatr129_user_message
        {
            get
            {
                return GetTranslation("fenladex_vcnatr129_user_message");                
            }
        }
        
        /// <summary>
        /// This is the Versioned Column Name (VCN) where NMATR = ITEM_VALUE_COLUMN.
        /// </summary>
        public string fenladex_vcnatr130_documentation
        {
            get
            {
                return GetTranslation("fenladex_vcnatr130_documentation");                
            }
        }
        
        /// <summary>
        /// VCN_ITEM_VALUE_COLUMN_(130)
        /// </summary>
        public string fenladex_vcnatr130_user_message
        {
            get
            {
                return GetTranslation("fenladex_vcnatr130_user_message");                
            }
        }
        
        /// <summary>
        /// This is the Versioned Column Name (VCN) where NMATR = ITEM_METAFACT_COLUMN.
        /// </summary>
        public string fenladex_vcnatr131_documentation
        {
            get
            {
                return GetTranslation("fenladex_vcnatr131_documentation");                
            }
        }
        
        /// <summary>
        /// VCN_ITEM_METAFACT_COLUMN_(131)
        /// </summary>
        public string fenladex_vcnatr131_user_message
        {
            get
            {
                return GetTranslation("fenladex_vcnatr131_user_message");                
            }
        }
        
    }
}
