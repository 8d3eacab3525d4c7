using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translation key provider.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Unassigned Project Default Name
        /// </summary>
        /// <remarks>
        /// fenladex_ug_unassignedproject_defaultname
        /// </remarks>
        public String fenladex_ug_unassignedproject_defaultname
        {
            get
            {
                // The angle brackets are plain characters here, not escaped markup, unlike the
                // HTML-escaped texts elsewhere in this class.
                return ("<NA PROJECT>");
            }
        }
        
        /// <summary>
        /// Underlined Error To String Literal
        /// </summary>
        /// <remarks>
        /// fenladex_ug_underlinederrortostringliteral
        /// </remarks>
        public String fenladex_ug_underlinederrortostringliteral
        {
            get
            {
                return ("Escaping Strings with Double Quotes");
            }
        }
        
        /// <summary>
        /// Undo Autoindent
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_autoindent
        /// </remarks>
        public String fenladex_ug_undo_autoindent
        {
            get
            {
                return ("Autoindent");
            }
        }
        
        /// <summary>
        /// Undo Deletetext
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_deletetext
        /// </remarks>
        public String fenladex_ug_undo_deletetext
        {
            get
            {
                return ("Delete");
            }
        }
        
        /// <summary>
        /// Undo Deletetextdetailed
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_deletetextdetailed
        /// </remarks>
        public String fenladex_ug_undo_deletetextdetailed
        {
            get
            {
                return ("Row Deletion");
            }
        }
        
        /// <summary>
        /// Undo Error
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_error
        /// </remarks>
        public String fenladex_ug_undo_error
        {
            get
            {
                return ("Could not undo previous operation");
            }
        }
        
        /// <summary>
        /// Undo Insertnewline
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_insertnewline
        /// </remarks>
        public String fenladex_ug_undo_insertnewline
        {
            get
            {
                return ("Insert Newline");
            }
        }
        
        /// <summary>
        /// Undo Inserttab
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_inserttab
        /// </remarks>
        public String fenladex_ug_undo_inserttab
        {
            get
            {
                return ("Insert Tab");
            }
        }
        
        /// <summary>
        /// Undo Inserttext
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_inserttext
        /// </remarks>
        public String fenladex_ug_undo_inserttext
        {
            get
            {
                return ("Insert");
            }
        }
        
        /// <summary>
        /// Undo Inserttextdetailed
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_inserttextdetailed
        /// </remarks>
        public String fenladex_ug_undo_inserttextdetailed
        {
            get
            {
                return ("Row Insertion");
            }
        }
        
        /// <summary>
        /// Undo Newlineliteral
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_newlineliteral
        /// </remarks>
        public String fenladex_ug_undo_newlineliteral
        {
            get
            {
                return ("Insert Literal Text");
            }
        }
        
        /// <summary>
        /// Undo Removeline
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_removeline
        /// </remarks>
        public String fenladex_ug_undo_removeline
        {
            get
            {
                return ("Remove Line");
            }
        }
        
        /// <summary>
        /// Undo Removetab
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_removetab
        /// </remarks>
        public String fenladex_ug_undo_removetab
        {
            get
            {
                return ("Remove Tab");
            }
        }
        
        /// <summary>
        /// Undo Replaceall
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_replaceall
        /// </remarks>
        public String fenladex_ug_undo_replaceall
        {
            get
            {
                return ("Replace All");
            }
        }
        
        /// <summary>
        /// Undo Replacealldetailed
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_replacealldetailed
        /// </remarks>
        public String fenladex_ug_undo_replacealldetailed
        {
            get
            {
                // Returns the same text as fenladex_ug_undo_replaceall. Changing one does not change
                // the other.
                return ("Replace All");
            }
        }
        
        /// <summary>
        /// Undo Replacetext
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_replacetext
        /// </remarks>
        public String fenladex_ug_undo_replacetext
        {
            get
            {
                return ("Replace");
            }
        }
        
        /// <summary>
        /// Undo Replacetextdetailed
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_replacetextdetailed
        /// </remarks>
        public String fenladex_ug_undo_replacetextdetailed
        {
            get
            {
                return ("Row Replacement");
            }
        }
        
        /// <summary>
        /// Undo Tabliteral
        /// </summary>
        /// <remarks>
        /// fenladex_ug_undo_tabliteral
        /// </remarks>
        public String fenladex_ug_undo_tabliteral
        {
            get
            {
                return ("Tab");
            }
        }
        
        /// <summary>
        /// Unfix All Headers
        /// </summary>
        /// <remarks>
        /// fenladex_ug_unfix_all_headers
        /// </remarks>
        public String fenladex_ug_unfix_all_headers
        {
            get
            {
                // The text holds the literal entity "&amp;" with no space after "Unfix". Any
                // decoding to a mnemonic ampersand happens in the caller, not here.
                return ("Unfix&amp;All Headers");
            }
        }
        
        /// <summary>
        /// Unfix Header
        /// </summary>
        /// <remarks>
        /// fenladex_ug_unfix_header
        /// </remarks>
        public String fenladex_ug_unfix_header
        {
            get
            {
                // The entity sits before "Unfix". If a caller decodes it to "&", Windows Forms
                // underlines the U as the access key.
                return ("&amp;Unfix Header");
            }
        }
        
        /// <summary>
        /// Us Eastern Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_us_eastern_standard_time
        /// </remarks>
        public String fenladex_ug_us_eastern_standard_time
        {
            get
            {
                return ("Eastern Standard Time (US)");
            }
        }
        
        /// <summary>
        /// Us Mountain Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_us_mountain_standard_time
        /// </remarks>
        public String fenladex_ug_us_mountain_standard_time
        {
            get
            {
                return ("Mountain Standard Time (US)");
            }
        }
        
        /// <summary>
        /// Utc
        /// </summary>
        /// <remarks>
        /// fenladex_ug_utc
        /// </remarks>
        public String fenladex_ug_utc
        {
            get
            {
                return ("Coordinated Universal Time (UTC)");
            }
        }
        
        /// <summary>
        /// Utc Minus 02
        /// </summary>
        /// <remarks>
        /// fenladex_ug_utc_minus_02
        /// </remarks>
        public String fenladex_ug_utc_minus_02
        {
            get
            {
                // The offset is written with a leading zero. Lookup goes only by key name, so the
                // text can be reworded freely.
                return ("Coordinated Universal Time-02");
            }
        }
        
        /// <summary>
        /// Utc Minus 11
        /// </summary>
        /// <remarks>
        /// fenladex_ug_utc_minus_11
        /// </remarks>
        public String fenladex_ug_utc_minus_11
        {
            get
            {
                return ("Coordinated Universal Time-11");
            }
        }
        
        /// <summary>
        /// Utc Plus 12
        /// </summary>
        /// <remarks>
        /// fenladex_ug_utc_plus_12
        /// </remarks>
        public String fenladex_ug_utc_plus_12
        {
            get
            {
                return ("Coordinated Universal Time+12");
            }
        }
        
        /// <summary>
        /// Validate Errornotificationmessageheader
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validate_errornotificationmessageheader
        /// </remarks>
        public String fenladex_ug_validate_errornotificationmessageheader
        {
            get
            {
                return ("Unable to save data while there are validation errors");
            }
        }
        
        /// <summary>
        /// Validationgroup Enabled
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationgroup_enabled
        /// </remarks>
        public String fenladex_ug_validationgroup_enabled
        {
            get
            {
                return ("Enabled");
            }
        }
        
        /// <summary>
        /// Validationgroup Key
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationgroup_key
        /// </remarks>
        public String fenladex_ug_validationgroup_key
        {
            get
            {
                return ("Key");
            }
        }
        
        /// <summary>
        /// Validationgroup Keycannotbeempty
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationgroup_keycannotbeempty
        /// </remarks>
        public String fenladex_ug_validationgroup_keycannotbeempty
        {
            get
            {
                return ("The Key of the ValidationGroup cannot be empty.");
            }
        }
        
        /// <summary>
        /// Validationgroupscollection Exception Cannotaddtosamecollection
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationgroupscollection_exception_cannotaddtosamecollection
        /// </remarks>
        public String fenladex_ug_validationgroupscollection_exception_cannotaddtosamecollection
        {
            get
            {
                return ("ValidationGroup already contains a ValidationGroup in the ValidationGroups bound to this instance.");
            }
        }
        
        /// <summary>
        /// Validationgroupscollection Exception Cannotbelongtomorethanonecollection
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationgroupscollection_exception_cannotbelongtomorethanonecollection
        /// </remarks>
        public String fenladex_ug_validationgroupscollection_exception_cannotbelongtomorethanonecollection
        {
            get
            {
                return ("Parameter validationGroup cannot belong to more than one ValidationGoupCollection.");
            }
        }
        
        /// <summary>
        /// Validationgroupscollection Keymustbeunique
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationgroupscollection_keymustbeunique
        /// </remarks>
        public String fenladex_ug_validationgroupscollection_keymustbeunique
        {
            get
            {
                return ("Parameter validationGroup has a key value that is a duplicate of another ValidationGroup within the target ValidationGroupCollection; ValidationGroup keys must be unique within the ValidationGroupCollection.");
            }
        }
        
        /// <summary>
        /// Validationgrouptypeconverter None
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationgrouptypeconverter_none
        /// </remarks>
        public String fenladex_ug_validationgrouptypeconverter_none
        {
            get
            {
                return ("None");
            }
        }
        
        /// <summary>
        /// Validationsettings Exception Validationgroup
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_exception_validationgroup
        /// </remarks>
        public String fenladex_ug_validationsettings_exception_validationgroup
        {
            get
            {
                // "&lt;br /&gt;" is an escaped line break. It stays as literal text unless the
                // caller decodes the entities.
                return ("Required for this property element in ValidationTrigger.Custom mode&lt;br /&gt;not available for other ValidationTrigger modes.");
            }
        }
        
        /// <summary>
        /// Validationsettings P Condition
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_condition
        /// </remarks>
        public String fenladex_ug_validationsettings_p_condition
        {
            get
            {
                // The escaped line break splits the property name from its description. The same
                // name-then-break pattern is used by the other validationsettings_p keys.
                return ("Condition&lt;br /&gt;used to create a client side validation expression");
            }
        }
        
        /// <summary>
        /// Validationsettings P Datatype
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_datatype
        /// </remarks>
        public String fenladex_ug_validationsettings_p_datatype
        {
            get
            {
                return ("DataType&lt;br /&gt;property path to be validated");
            }
        }
        
        /// <summary>
        /// Validationsettings P Emptyvaluecriteria
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_emptyvaluecriteria
        /// </remarks>
        public String fenladex_ug_validationsettings_p_emptyvaluecriteria
        {
            get
            {
                return ("EmptyValueCriteria&lt;br /&gt;determines what kind of value normally considered empty by WPF Validation rule should be evaluated as empty by server validation");
            }
        }
        
        /// <summary>
        /// Validationsettings P Enabled
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_enabled
        /// </remarks>
        public String fenladex_ug_validationsettings_p_enabled
        {
            get
            {
                return ("Enabled&lt;br /&gt;determines if UltraValidator performs server validation");
            }
        }
        
        /// <summary>
        /// Validationsettings P Errorappearance
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_errorappearance
        /// </remarks>
        public String fenladex_ug_validationsettings_p_errorappearance
        {
            get
            {
                return ("ErrorAppearance");
            }
        }
        
        /// <summary>
        /// Validationsettings P Isrequired
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_isrequired
        /// </remarks>
        public String fenladex_ug_validationsettings_p_isrequired
        {
            get
            {
                return ("IsRequired&lt;br /&gt;if Enabled is true indicates that the property is required for validation");
            }
        }
        
        /// <summary>
        /// Validationsettings P Mergeerrorappearancecriteria
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_mergeerrorappearancecriteria
        /// </remarks>
        public String fenladex_ug_validationsettings_p_mergeerrorappearancecriteria
        {
            get
            {
                return ("MergeErrorAppearanceCriteria&lt;br /&gt;determines if error appearance overridden for the specific ValidationSetting is merged with error appearance of the control or used instead");
            }
        }
        
        /// <summary>
        /// Validationsettings P Notificationsettings
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_notificationsettings
        /// </remarks>
        public String fenladex_ug_validationsettings_p_notificationsettings
        {
            get
            {
                return ("NotificationSettings&lt;br /&gt;notification behavior for validation errors with this ValidationSetting");
            }
        }
        
        /// <summary>
        /// Validationsettings P Retainfocusonerror
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_retainfocusonerror
        /// </remarks>
        public String fenladex_ug_validationsettings_p_retainfocusonerror
        {
            get
            {
                return ("RetainFocusOnError&lt;br /&gt;determines if validation fails to lose focus on the active ValidationTarget");
            }
        }
        
        /// <summary>
        /// Validationsettings P Validationgroup
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_validationgroup
        /// </remarks>
        public String fenladex_ug_validationsettings_p_validationgroup
        {
            get
            {
                // Holds two escaped line breaks. The pseudo values listed are plain text and are
                // not resolved here.
                return ("ValidationGroup&lt;br /&gt;determines which ValidationGroup validation should be executed on;&lt;br /&gt;or, one of the range of pseudo values: UltraValidatorGroup.All, UltraValidatorGroup.ValidationTrigger, UltraValidatorGroup.None");
            }
        }
        
        /// <summary>
        /// Validationsettings P Validationpropertyname
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_validationpropertyname
        /// </remarks>
        public String fenladex_ug_validationsettings_p_validationpropertyname
        {
            get
            {
                return ("ValidationPropertyName&lt;br /&gt;name of the ViewModel property that is being validated by this ValidationSetting");
            }
        }
        
        /// <summary>
        /// Validationsettings P Validationtrigger
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_p_validationtrigger
        /// </remarks>
        public String fenladex_ug_validationsettings_p_validationtrigger
        {
            get
            {
                return ("ValidationTrigger&lt;br /&gt;determines a collection of data changes that trigger server validation for this ValidationSetting");
            }
        }
        
        /// <summary>
        /// Validationsettings Tostring Enabled
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_tostring_enabled
        /// </remarks>
        public String fenladex_ug_validationsettings_tostring_enabled
        {
            get
            {
                // The same text as fenladex_ug_validationgroup_enabled, but a separate key, so each
                // can be edited on its own.
                return ("Enabled");
            }
        }
        
        /// <summary>
        /// Validationsettings Tostring Isrequired
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validationsettings_tostring_isrequired
        /// </remarks>
        public String fenladex_ug_validationsettings_tostring_isrequired
        {
            get
            {
                return ("IsRequired");
            }
        }
        
        /// <summary>
        /// Validatorgroup Exception Validate Noassociatedultravalidator
        /// </summary>
        /// <remarks>
        /// fenladex_ug_validatorgroup_exception_validate_noassociatedultravalidator
        /// </remarks>
        public String fenladex_ug_validatorgroup_exception_validate_noassociatedultravalidator
        {
            get
            {
                // A multi-line message joined by three escaped line breaks, each preceded by a
                // space.
                return ("When calling the ValidatorGroup.Validate() method, it is required &lt;br /&gt;to have at least one UltraValidator which references this instance &lt;br /&gt;of ValidatorGroup in its Settings.ValidationGroup property &lt;br /&gt;and is located in the visual tree.");
            }
        }
        
        /// <summary>
        /// Value In The Editor Is Not Valid
        /// </summary>
        /// <remarks>
        /// fenladex_ug_value_in_the_editor_is_not_valid
        /// </remarks>
        public String fenladex_ug_value_in_the_editor_is_not_valid
        {
            get
            {
                return ("Value in the editor is not valid.");
            }
        }
        
        /// <summary>
        /// Venezuela Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_venezuela_standard_time
        /// </remarks>
        public String fenladex_ug_venezuela_standard_time
        {
            get
            {
                return ("Venezuela Standard Time");
            }
        }
        
        /// <summary>
        /// Vertical Coordinate In The Row Layout
        /// </summary>
        /// <remarks>
        /// fenladex_ug_vertical_coordinate_in_the_row_layout
        /// </remarks>
        public String fenladex_ug_vertical_coordinate_in_the_row_layout
        {
            get
            {
                return ("Vertical coordinate in the row layout.");
            }
        }
        
        /// <summary>
        /// Vertical Span Of The Cell
        /// </summary>
        /// <remarks>
        /// fenladex_ug_vertical_span_of_the_cell
        /// </remarks>
        public String fenladex_ug_vertical_span_of_the_cell
        {
            get
            {
                return ("Vertical span of the cell.");
            }
        }
        
        /// <summary>
        /// Vertical Weight Of The Cell
        /// </summary>
        /// <remarks>
        /// fenladex_ug_vertical_weight_of_the_cell
        /// </remarks>
        public String fenladex_ug_vertical_weight_of_the_cell
        {
            get
            {
                return ("Vertical weight of the cell.");
            }
        }
        
        /// <summary>
        /// Violatesnullable Error Message
        /// </summary>
        /// <remarks>
        /// fenladex_ug_violatesnullable_error_message
        /// </remarks>
        public String fenladex_ug_violatesnullable_error_message
        {
            get
            {
                return ("Value cannot be null.");
            }
        }
        
        /// <summary>
        /// Vladivostok Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_vladivostok_standard_time
        /// </remarks>
        public String fenladex_ug_vladivostok_standard_time
        {
            get
            {
                return ("Vladivostok Standard Time");
            }
        }
        
        /// <summary>
        /// W  Australia Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_w__australia_standard_time
        /// </remarks>
        public String fenladex_ug_w__australia_standard_time
        {
            get
            {
                return ("W. Australia Standard Time");
            }
        }
        
        /// <summary>
        /// W  Central Africa Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_w__central_africa_standard_time
        /// </remarks>
        public String fenladex_ug_w__central_africa_standard_time
        {
            get
            {
                return ("W. Central Africa Standard Time");
            }
        }
        
        /// <summary>
        /// West Asia Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_west_asia_standard_time
        /// </remarks>
        public String fenladex_ug_west_asia_standard_time
        {
            get
            {
                return ("West Asia Standard Time");
            }
        }
        
        /// <summary>
        /// West Pacific Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_west_pacific_standard_time
        /// </remarks>
        public String fenladex_ug_west_pacific_standard_time
        {
            get
            {
                return ("West Pacific Standard Time");
            }
        }
        
        /// <summary>
        /// W  Europe Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_w__europe_standard_time
        /// </remarks>
        public String fenladex_ug_w__europe_standard_time
        {
            get
            {
                return ("W. Europe Standard Time");
            }
        }
        
        /// <summary>
        /// Whether The User Is Allowed To Resize The Cell
        /// </summary>
        /// <remarks>
        /// fenladex_ug_whether_the_user_is_allowed_to_resize_the_cell
        /// </remarks>
        public String fenladex_ug_whether_the_user_is_allowed_to_resize_the_cell
        {
            get
            {
                return ("Whether the user is allowed to resize the cell.");
            }
        }
        
        /// <summary>
        /// Whether The User Is Allowed To Resize The Cells In Row Layout Mode
        /// </summary>
        /// <remarks>
        /// fenladex_ug_whether_the_user_is_allowed_to_resize_the_cells_in_row_layout_mode
        /// </remarks>
        public String fenladex_ug_whether_the_user_is_allowed_to_resize_the_cells_in_row_layout_mode
        {
            get
            {
                return ("Whether the user is allowed to resize the cells in row layout mode.");
            }
        }
        
        /// <summary>
        /// Whether The User Is Allowed To Resize The Label
        /// </summary>
        /// <remarks>
        /// fenladex_ug_whether_the_user_is_allowed_to_resize_the_label
        /// </remarks>
        public String fenladex_ug_whether_the_user_is_allowed_to_resize_the_label
        {
            get
            {
                return ("Whether the user is allowed to resize the label.");
            }
        }
        
        /// <summary>
        /// Whether The User Is Allowed To Resize The Labels In Row Layout Mode
        /// </summary>
        /// <remarks>
        /// fenladex_ug_whether_the_user_is_allowed_to_resize_the_labels_in_row_layout_mode
        /// </remarks>
        public String fenladex_ug_whether_the_user_is_allowed_to_resize_the_labels_in_row_layout_mode
        {
            get
            {
                return ("Whether the user is allowed to resize the labels in row layout mode.");
            }
        }
        
        /// <summary>
        /// Whether To Make Use of Idataerrorinfo To Display Data Error Icons
        /// </summary>
        /// <remarks>
        /// fenladex_ug_whether_to_make_use_of_idataerrorinfo_to_display_data_error_icons
        /// </remarks>
        public String fenladex_ug_whether_to_make_use_of_idataerrorinfo_to_display_data_error_icons
        {
            get
            {
                return ("Whether to make use of IDataErrorInfo to display data error icons.");
            }
        }
        
        /// <summary>
        /// Width Of The Row Selectors
        /// </summary>
        /// <remarks>
        /// fenladex_ug_width_of_the_row_selectors
        /// </remarks>
        public String fenladex_ug_width_of_the_row_selectors
        {
            get
            {
                return ("Width of the row selectors.");
            }
        }
        
        /// <summary>
        /// Winscheduleaccessibleobject Defaultaction Doubleclick
        /// </summary>
        /// <remarks>
        /// fenladex_ug_winscheduleaccessibleobject_defaultaction_doubleclick
        /// </remarks>
        public String fenladex_ug_winscheduleaccessibleobject_defaultaction_doubleclick
        {
            get
            {
                return ("Open record detail by double clicking");
            }
        }
        
        /// <summary>
        /// Worddocumentwriter Toomanycolumns
        /// </summary>
        /// <remarks>
        /// fenladex_ug_worddocumentwriter_toomanycolumns
        /// </remarks>
        public String fenladex_ug_worddocumentwriter_toomanycolumns
        {
            get
            {
                // Needs one format argument: how many columns must be hidden or removed. For
                // example, 2 gives "...hide/remove at least 2."
                return ("Too many columns report, do only printable columns, hide/remove at least {0}.");
            }
        }
        
        /// <summary>
        /// Yakutsk Standard Time
        /// </summary>
        /// <remarks>
        /// fenladex_ug_yakutsk_standard_time
        /// </remarks>
        public String fenladex_ug_yakutsk_standard_time
        {
            get
            {
                return ("Yakutsk Standard Time");
            }
        }
        
        /// <summary>
        /// Yearscrollbuttonuielement Accessibility Displayname
        /// </summary>
        /// <remarks>
        /// fenladex_ug_yearscrollbuttonuielement_accessibility_displayname
        /// </remarks>
        public String fenladex_ug_yearscrollbuttonuielement_accessibility_displayname
        {
            get
            {
                return ("YearPanel Scroll Arrow");
            }
        }
        
        /// <summary>
        /// Yearscrollbuttonuielement Tooltiptext
        /// </summary>
        /// <remarks>
        /// fenladex_ug_yearscrollbuttonuielement_tooltiptext
        /// </remarks>
        public String fenladex_ug_yearscrollbuttonuielement_tooltiptext
        {
            get
            {
                return ("Select the year to display.");
            }
        }
        
        /// <summary>
        /// Year To Date
        /// </summary>
        /// <remarks>
        /// fenladex_ug_year_to_date
        /// </remarks>
        public String fenladex_ug_year_to_date
        {
            get
            {
                return ("Year-To-Date");
            }
        }
        
        /// <summary>
        /// Yesterday
        /// </summary>
        /// <remarks>
        /// fenladex_ug_yesterday
        /// </remarks>
        public String fenladex_ug_yesterday
        {
            get
            {
                return ("Yesterday");
            }
        }
        
        /// <summary>
        /// You Have Selected Rows For Deletion Choose Yes To Delete The Rows Or No To Exit
        /// </summary>
        /// <remarks>
        /// fenladex_ug_you_have_selected_rows_for_deletion_choose_yes_to_delete_the_rows_or_no_to_exit
        /// </remarks>
        public String fenladex_ug_you_have_selected_rows_for_deletion_choose_yes_to_delete_the_rows_or_no_to_exit
        {
            get
            {
                // Expects exactly one format argument, the count of selected rows, filled by
                // String.Format. For example, 3 gives "You have selected 3 rows for deletion." The
                // two spaces after the full stop are part of the text and are kept by formatting.
                // A count of one has its own key with the number written into the text.
                return ("You have selected {0} rows for deletion.  Choose Yes to delete the rows or No to exit.");
            }
        }
        
        /// <summary>
        /// You Have Selected 1 Row For Deletion Choose Yes To Delete The Row Or No To Exit
        /// </summary>
        /// <remarks>
        /// fenladex_ug_you_have_selected_1_row_for_deletion_choose_yes_to_delete_the_row_or_no_to_exit
        /// </remarks>
        public String fenladex_ug_you_have_selected_1_row_for_deletion_choose_yes_to_delete_the_row_or_no_to_exit
        {
            get
            {
                // Singular form of the deletion prompt, with the count fixed at 1 and no
                // placeholder. Passing it through String.Format with arguments leaves it
                // unchanged.
                return ("You have selected 1 row for deletion.  Choose Yes to delete the row or No to exit.");
            }
        }
        
        /// <summary>
        /// 0 Items
        /// </summary>
        /// <remarks>
        /// fenladex_ug_0_items
        /// </remarks>
        public String fenladex_ug_0_items
        {
            get
            {
                // The key name holds the "0" from the placeholder, not a fixed count. The text
                // needs one format argument; 5 gives "5 items".
                return ("{0} items");
            }
        }
        
        /// <summary>
        /// 0 Row 1
        /// </summary>
        /// <remarks>
        /// fenladex_ug_0_row_1
        /// </remarks>
        public String fenladex_ug_0_row_1
        {
            get
            {
                // Only the first token is a placeholder. The trailing "row 1" is literal text, so
                // 7 gives "7 row 1".
                return ("{0} row 1");
            }
        }
        
        /// <summary>
        /// Uighur
        /// </summary>
        /// <remarks>
        /// fenladex_uighur
        /// </remarks>
        public String fenladex_uighur
        {
            get
            {
                return ("Uighur");
            }
        }
        
        /// <summary>
        /// Ukrainian
        /// </summary>
        /// <remarks>
        /// fenladex_ukrainian
        /// </remarks>
        public String fenladex_ukrainian
        {
            get
            {
                return ("Ukrainian");
            }
        }
        
        /// <summary>
        /// Unchanged
        /// </summary>
        /// <remarks>
        /// fenladex_unchanged
        /// </remarks>
        public String fenladex_unchanged
        {
            get
            {
                return ("Unchanged");
            }
        }
        
        /// <summary>
        /// Uncomment Block
        /// </summary>
        /// <remarks>
        /// fenladex_uncomment_block
        /// </remarks>
        public String fenladex_uncomment_block
        {
            get
            {
                return ("Uncomment Block");
            }
        }
        
        /// <summary>
        /// Uncompressed (Mb)
        /// </summary>
        /// <remarks>
        /// fenladex_uncompressed_mb
        /// </remarks>
        public String fenladex_uncompressed_mb
        {
            get
            {
                return ("Uncompressed (Mb)");
            }
        }
        
        /// <summary>
        /// Undetermined Sc
        /// </summary>
        /// <remarks>
        /// fenladex_undetermined_sc
        /// </remarks>
        public String fenladex_undetermined_sc
        {
            get
            {
                // "URE" is kept as written.
                return ("Undetermined (URE based)");
            }
        }
        
        /// <summary>
        /// Undo
        /// </summary>
        /// <remarks>
        /// fenladex_undo
        /// </remarks>
        public String fenladex_undo
        {
            get
            {
                return ("Undo");
            }
        }
        
        /// <summary>
        /// Undo Label
        /// </summary>
        /// <remarks>
        /// fenladex_undo_label
        /// </remarks>
        public String fenladex_undo_label
        {
            get
            {
                // The markup is stored entity-escaped, so the string itself holds "&lt;b&gt;" and
                // not "<b>". It becomes bold markup only where a caller decodes the entities. {0}
                // takes the name of the step being undone.
                return ("Undo &lt;b&gt;{0}&lt;/b&gt;");
            }
        }
        
        /// <summary>
        /// Unexpected Http Content Type
        /// </summary>
        /// <remarks>
        /// fenladex_unexpected_http_content_type
        /// </remarks>
        public String fenladex_unexpected_http_content_type
        {
            get
            {
                // One format argument, the content type that was received.
                return ("Unexpected HTTP content-type for removing the old version: {0}.");
            }
        }
        
        /// <summary>
        /// Unique
        /// </summary>
        /// <remarks>
        /// fenladex_unique
        /// </remarks>
        public String fenladex_unique
        {
            get
            {
                return ("Unique");
            }
        }
        
        /// <summary>
        /// Unique Flag
        /// </summary>
        /// <remarks>
        /// fenladex_unique_flag
        /// </remarks>
        public String fenladex_unique_flag
        {
            get
            {
                return ("Unique Flag");
            }
        }
        
        /// <summary>
        /// Unique Flags
        /// </summary>
        /// <remarks>
        /// fenladex_unique_flags
        /// </remarks>
        public String fenladex_unique_flags
        {
            get
            {
                return ("Unique Flags");
            }
        }
        
        /// <summary>
        /// Unique Id
        /// </summary>
        /// <remarks>
        /// fenladex_unique_id
        /// </remarks>
        public String fenladex_unique_id
        {
            get
            {
                return ("Unique Identifier based on Primary Key");
            }
        }
        
        /// <summary>
        /// Unique Values
        /// </summary>
        /// <remarks>
        /// fenladex_unique_values
        /// </remarks>
        public String fenladex_unique_values
        {
            get
            {
                return ("Unique Values");
            }
        }
        
        /// <summary>
        /// Unknown Action Context Settings
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_action_context_settings
        /// </remarks>
        public String fenladex_unknown_action_context_settings
        {
            get
            {
                return ("Unknown action context settings detected.");
            }
        }
        
        /// <summary>
        /// Unknown Authentication Method
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_authentication_method
        /// </remarks>
        public String fenladex_unknown_authentication_method
        {
            get
            {
                // One format argument, the authentication method that was not recognised.
                return ("Unknown authentication method {0}.");
            }
        }
        
        /// <summary>
        /// Unknown Displaycontrol On Detailspanebase
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_displaycontrol_on_detailspanebase
        /// </remarks>
        public String fenladex_unknown_displaycontrol_on_detailspanebase
        {
            get
            {
                // Takes two format arguments in order: the DisplayControl name, then the
                // detailspanebase name. If the second is missing, String.Format throws a
                // FormatException.
                return ("Unknown DisplayControl '{0}' on detailspanebase '{1}'");
            }
        }
        
        /// <summary>
        /// Unknown Displaycontrol On Listbase
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_displaycontrol_on_listbase
        /// </remarks>
        public String fenladex_unknown_displaycontrol_on_listbase
        {
            get
            {
                // Takes two format arguments in the same order as the detailspanebase variant:
                // control name, then listbase name.
                return ("Unknown DisplayControl '{0}' on listbase '{1}'");
            }
        }
        
        /// <summary>
        /// Unknown Entity Nk Par2
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_entity_nk_par2
        /// </remarks>
        public String fenladex_unknown_entity_nk_par2
        {
            get
            {
                // The "par2" in the key name does not match the text, which takes a single format
                // argument.
                return ("Unknown entityByName {0}");
            }
        }
        
        /// <summary>
        /// Unknown Machine
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_machine
        /// </remarks>
        public String fenladex_unknown_machine
        {
            get
            {
                return ("Unknown Machine");
            }
        }
        
        /// <summary>
        /// Unknown Sc
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_sc
        /// </remarks>
        public String fenladex_unknown_sc
        {
            get
            {
                // "PMU" is kept as written.
                return ("Unknown (direct PMU query)");
            }
        }
        
        /// <summary>
        /// Unknown User
        /// </summary>
        /// <remarks>
        /// fenladex_unknown_user
        /// </remarks>
        public String fenladex_unknown_user
        {
            get
            {
                return ("Unknown User");
            }
        }
        
        /// <summary>
        /// Unofficial Release
        /// </summary>
        /// <remarks>
        /// fenladex_unofficial_release
        /// </remarks>
        public String fenladex_unofficial_release
        {
            get
            {
                return ("Unofficial Release");
            }
        }
        
        /// <summary>
        /// Unpublished Version
        /// </summary>
        /// <remarks>
        /// fenladex_unpublished_version
        /// </remarks>
        public String fenladex_unpublished_version
        {
            get
            {
                return ("Unpublished Version");
            }
        }
        
        /// <summary>
        /// Unsaved Changes
        /// </summary>
        /// <remarks>
        /// fenladex_unsaved_changes
        /// </remarks>
        public String fenladex_unsaved_changes
        {
            get
            {
                return ("Unsaved Changes");
            }
        }
        
        /// <summary>
        /// Unsent Error Messages
        /// </summary>
        /// <remarks>
        /// fenladex_unsent_error_messages
        /// </remarks>
        public String fenladex_unsent_error_messages
        {
            get
            {
                return ("Unsent Error Messages");
            }
        }
        
        /// <summary>
        /// Unsupported Column Type
        /// </summary>
        /// <remarks>
        /// fenladex_unsupported_column_type
        /// </remarks>
        public String fenladex_unsupported_column_type
        {
            get
            {
                // The column type comes first ({0}) and the column name second ({1}). Swapping the
                // arguments swaps them in the message.
                return ("Unsupported column type '{0}' for column '{1}' detected.");
            }
        }
        
        /// <summary>
        /// Update
        /// </summary>
        /// <remarks>
        /// fenladex_update
        /// </remarks>
        public String fenladex_update
        {
            get
            {
                return ("Update");
            }
        }
        
        /// <summary>
        /// Updated At
        /// </summary>
        /// <remarks>
        /// fenladex_updated_at
        /// </remarks>
        public String fenladex_updated_at
        {
            get
            {
                return ("Updated at");
            }
        }
        
        /// <summary>
        /// Updated By
        /// </summary>
        /// <remarks>
        /// fenladex_updated_by
        /// </remarks>
        public String fenladex_updated_by
        {
            get
            {
                return ("Updated by");
            }
        }
        
        /// <summary>
        /// Updated In
        /// </summary>
        /// <remarks>
        /// fenladex_updated_in
        /// </remarks>
        public String fenladex_updated_in
        {
            get
            {
                return ("Updated in");
            }
        }
        
        /// <summary>
        /// Updated Interface At
        /// </summary>
        /// <remarks>
        /// fenladex_updated_interface_at
        /// </remarks>
        public String fenladex_updated_interface_at
        {
            get
            {
                return ("Updated interface at");
            }
        }
        
        /// <summary>
        /// Update Flag
        /// </summary>
        /// <remarks>
        /// fenladex_update_flag
        /// </remarks>
        public String fenladex_update_flag
        {
            get
            {
                return ("Update flag");
            }
        }
        
        /// <summary>
        /// Update Flags
        /// </summary>
        /// <remarks>
        /// fenladex_update_flags
        /// </remarks>
        public String fenladex_update_flags
        {
            get
            {
                return ("Update Flags");
            }
        }
        
        /// <summary>
        /// Update Is Not Allowed
        /// </summary>
        /// <remarks>
        /// fenladex_update_is_not_allowed
        /// </remarks>
        public String fenladex_update_is_not_allowed
        {
            get
            {
                return ("Update is not allowed to this data source.");
            }
        }
        
        /// <summary>
        /// Update Sc
        /// </summary>
        /// <remarks>
        /// fenladex_update_sc
        /// </remarks>
        public String fenladex_update_sc
        {
            get
            {
                // "SC" and "URE" are kept as written.
                return ("Update (SC = URE based)");
            }
        }
        
        /// <summary>
        /// Upgrade Model
        /// </summary>
        /// <remarks>
        /// fenladex_upgrade_model
        /// </remarks>
        public String fenladex_upgrade_model
        {
            get
            {
                return ("Upgrade Model");
            }
        }
        
        /// <summary>
        /// Upgrade To Latest
        /// </summary>
        /// <remarks>
        /// fenladex_upgrade_to_latest
        /// </remarks>
        public String fenladex_upgrade_to_latest
        {
            get
            {
                // Escaped bold markup, as in fenladex_undo_label. {0} takes the version shown in
                // bold.
                return ("Upgrade to latest version &lt;b&gt;{0}&lt;/b&gt;");
            }
        }
        
        /// <summary>
        /// Uploadfile
        /// </summary>
        /// <remarks>
        /// fenladex_uploadfile
        /// </remarks>
        public String fenladex_uploadfile
        {
            get
            {
                return ("Upload File");
            }
        }
        
        /// <summary>
        /// Uploading Block
        /// </summary>
        /// <remarks>
        /// fenladex_uploading_block
        /// </remarks>
        public String fenladex_uploading_block
        {
            get
            {
                return ("Uploading Block");
            }
        }
        
        /// <summary>
        /// Upload Only
        /// </summary>
        /// <remarks>
        /// fenladex_upload_only
        /// </remarks>
        public String fenladex_upload_only
        {
            get
            {
                return ("Upload Only");
            }
        }
        
        /// <summary>
        /// Upload Only Supertip
        /// </summary>
        /// <remarks>
        /// fenladex_upload_only_supertip
        /// </remarks>
        public String fenladex_upload_only_supertip
        {
            get
            {
                return ("Upload only without synchronization with existing content.");
            }
        }
        
        /// <summary>
        /// Upload Order
        /// </summary>
        /// <remarks>
        /// fenladex_upload_order
        /// </remarks>
        public String fenladex_upload_order
        {
            get
            {
                return ("Upload Order");
            }
        }
        
        /// <summary>
        /// Upper Case
        /// </summary>
        /// <remarks>
        /// fenladex_upper_case
        /// </remarks>
        public String fenladex_upper_case
        {
            get
            {
                return ("Upper Case");
            }
        }
        
        /// <summary>
        /// Urdu
        /// </summary>
        /// <remarks>
        /// fenladex_urdu
        /// </remarks>
        public String fenladex_urdu
        {
            get
            {
                return ("Urdu");
            }
        }
        
        /// <summary>
        /// Ure
        /// </summary>
        /// <remarks>
        /// fenladex_ure
        /// </remarks>
        public String fenladex_ure
        {
            get
            {
                return ("URE");
            }
        }
        
        /// <summary>
        /// Ure All
        /// </summary>
        /// <remarks>
        /// fenladex_ure_all
        /// </remarks>
        public String fenladex_ure_all
        {
            get
            {
                // Escaped bold markup around a single format argument.
                return ("URE &lt;b&gt;{0}&lt;/b&gt;");
            }
        }
        
        /// <summary>
        /// Url
        /// </summary>
        /// <remarks>
        /// fenladex_url
        /// </remarks>
        public String fenladex_url
        {
            get
            {
                return ("URL");
            }
        }
        
        /// <summary>
        /// Usable In UI Flag
        /// </summary>
        /// <remarks>
        /// fenladex_usable_in_ui_flag
        /// </remarks>
        public String fenladex_usable_in_ui_flag
        {
            get
            {
                // The key says "ui" while the text says "WinUI". Only the key name is used to look
                // the text up.
                return ("Usable in WinUI");
            }
        }
        
        /// <summary>
        /// Usable In UI Flags
        /// </summary>
        /// <remarks>
        /// fenladex_usable_in_ui_flags
        /// </remarks>
        public String fenladex_usable_in_ui_flags
        {
            get
            {
                return ("Usable in WinUI Flags");
            }
        }
        
        /// <summary>
        /// Usage Information Panel Form
        /// </summary>
        /// <remarks>
        /// fenladex_usage_information_panel_form
        /// </remarks>
        public String fenladex_usage_information_panel_form
        {
            get
            {
                return ("Usage information panel form");
            }
        }
        
        /// <summary>
        /// Usage Mode
        /// </summary>
        /// <remarks>
        /// fenladex_usage_mode
        /// </remarks>
        public String fenladex_usage_mode
        {
            get
            {
                return ("Usage Mode");
            }
        }
        
        /// <summary>
        /// Used
        /// </summary>
        /// <remarks>
        /// fenladex_used
        /// </remarks>
        public String fenladex_used
        {
            get
            {
                return ("Used");
            }
        }
        
        /// <summary>
        /// Used By Business Objects
        /// </summary>
        /// <remarks>
        /// fenladex_used_by_business_objects
        /// </remarks>
        public String fenladex_used_by_business_objects
        {
            get
            {
                return ("Used by Business Objects");
            }
        }
        
        /// <summary>
        /// Used By Ref Constraints
        /// </summary>
        /// <remarks>
        /// fenladex_used_by_ref_constraints
        /// </remarks>
        public String fenladex_used_by_ref_constraints
        {
            get
            {
                return ("Used by Reference Constraints");
            }
        }
        
        /// <summary>
        /// Used By View Columns
        /// </summary>
        /// <remarks>
        /// fenladex_used_by_view_columns
        /// </remarks>
        public String fenladex_used_by_view_columns
        {
            get
            {
                return ("Used by View Columns");
            }
        }
        
        /// <summary>
        /// User
        /// </summary>
        /// <remarks>
        /// fenladex_user
        /// </remarks>
        public String fenladex_user
        {
            get
            {
                return ("User");
            }
        }
        
        /// <summary>
        /// User Changeable Flag
        /// </summary>
        /// <remarks>
        /// fenladex_user_changeable_flag
        /// </remarks>
        public String fenladex_user_changeable_flag
        {
            get
            {
                return ("User Changeable");
            }
        }
        
        /// <summary>
        /// User Details
        /// </summary>
        /// <remarks>
        /// fenladex_user_details
        /// </remarks>
        public String fenladex_user_details
        {
            get
            {
                return ("User Details");
            }
        }
        
        /// <summary>
        /// User Domain
        /// </summary>
        /// <remarks>
        /// fenladex_user_domain
        /// </remarks>
        public String fenladex_user_domain
        {
            get
            {
                return ("User domain");
            }
        }
        
        /// <summary>
        /// User List
        /// </summary>
        /// <remarks>
        /// fenladex_user_list
        /// </remarks>
        public String fenladex_user_list
        {
            get
            {
                return ("User List");
            }
        }
        
        /// <summary>
        /// User Message
        /// </summary>
        /// <remarks>
        /// fenladex_user_message
        /// </remarks>
        public String fenladex_user_message
        {
            get
            {
                return ("User Message");
            }
        }
        
        /// <summary>
        /// User Message List
        /// </summary>
        /// <remarks>
        /// fenladex_user_message_l
        /// </remarks>
        public String fenladex_user_message_l
        {
            get
            {
                return ("User Message List");
            }
        }
        
        /// <summary>
        /// User Messages
        /// </summary>
        /// <remarks>
        /// fenladex_user_messages
        /// </remarks>
        public String fenladex_user_messages
        {
            get
            {
                return ("User Messages");
            }
        }
        
        /// <summary>
        /// User Name
        /// </summary>
        /// <remarks>
        /// fenladex_user_name
        /// </remarks>
        public String fenladex_user_name
        {
            get
            {
                // Returns only "Name", not "User Name". The wording is left to the screen that
                // shows it.
                return ("Name");
            }
        }
        
        /// <summary>
        /// User Name Box Mode
        /// </summary>
        /// <remarks>
        /// fenladex_user_name_box_mode
        /// </remarks>
        public String fenladex_user_name_box_mode
        {
            get
            {
                return ("User Name Box Mode");
            }
        }
        
        /// <summary>
        /// User Name On Datepar
        /// </summary>
        /// <remarks>
        /// fenladex_user_name_on_datepar
        /// </remarks>
        public String fenladex_user_name_on_datepar
        {
            get
            {
                // "@par" is literal text and is not a String.Format placeholder.
                return ("User Name on Date @par");
            }
        }
        
        /// <summary>
        /// User Name @Login
        /// </summary>
        /// <remarks>
        /// fenladex_user_namepar_login
        /// </remarks>
        public String fenladex_user_namepar_login
        {
            get
            {
                // "@Login" is literal text and is not substituted here.
                return ("User Name/@Login");
            }
        }
        
        /// <summary>
        /// Username/Password Connection Mandatory
        /// </summary>
        /// <remarks>
        /// fenladex_username_password_connection_mandatory
        /// </remarks>
        public String fenladex_username_password_connection_mandatory
        {
            get
            {
                // States the rule that the user name and password must both be given or both be
                // left out.
                return ("Username/Password combination must both be absent or both be present.");
            }
        }
        
        /// <summary>
        /// User Role
        /// </summary>
        /// <remarks>
        /// fenladex_user_role
        /// </remarks>
        public String fenladex_user_role
        {
            get
            {
                return ("User Role");
            }
        }
        
        /// <summary>
        /// User Role Details
        /// </summary>
        /// <remarks>
        /// fenladex_user_role_details
        /// </remarks>
        public String fenladex_user_role_details
        {
            get
            {
                return ("User Role Details");
            }
        }
        
        /// <summary>
        /// User Role List
        /// </summary>
        /// <remarks>
        /// fenladex_user_role_list
        /// </remarks>
        public String fenladex_user_role_list
        {
            get
            {
                return ("User Role List");
            }
        }
        
        /// <summary>
        /// User Roles
        /// </summary>
        /// <remarks>
        /// fenladex_user_roles
        /// </remarks>
        public String fenladex_user_roles
        {
            get
            {
                return ("User Roles");
            }
        }
        
        /// <summary>
        /// Users
        /// </summary>
        /// <remarks>
        /// fenladex_users
        /// </remarks>
        public String fenladex_users
        {
            get
            {
                return ("Users");
            }
        }
    }
}
