namespace Draritix.Producer.Data 
{
    using System;
    using System.Linq;
    using Draritix.Data;

    /// <summary>
    /// Information about the translation of phrases and terms into the local language.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TranslationKeys()
        {
        }

        /// <summary>
        /// Database server ^database^ could not be enlarged to database size ^actual_new_database_size^ MB. (See inner exception.)
        /// </summary>
        public string igen_db_server_database_full
        {
          // Words between carets, such as ^database^, are placeholders that callers replace with
          // runtime values. Translations must keep each placeholder name exactly, or the
          // substitution will not find it.
          get { return @"Database server ^database^ could not be enlarged to database size ^actual_new_database_size^ MB. (See inner exception.)"; }
        }

        /// <summary>
        /// Database server ^database^ has insufficient memory to process this request. The maximum memory will be increased to ^target_max_server_memory_mb^ MB, but you need to retry this request. (See inner exception.)
        /// </summary>
        public string igen_db_server_memory_full
        {
          // There are two placeholders here, ^database^ and ^target_max_server_memory_mb^. The
          // second is inserted as a number of megabytes.
          get { return @"Database server ^database^ has insufficient memory to process this request. The maximum memory will be increased to ^target_max_server_memory_mb^ MB, but you need to retry this request. (See inner exception.)"; }
        }

        /// <summary>
        /// Abkhazian
        /// </summary>
        public string fenladex_abkhazian
        {
          get { return @"Abkhazian"; }
        }

        /// <summary>
        /// &About...
        /// </summary>
        public string fenladex_about
        {
          // The ampersand marks the next letter as the keyboard mnemonic, so "A" is underlined
          // here. The trailing dots signal that the command opens a dialog.
          get { return @"&About..."; }
        }

        /// <summary>
        /// Shows this dialog with version information and the copyright notice.
        /// </summary>
        public string fenladex_about_supertip
        {
          get { return @"Shows this dialog with version information and the copyright notice."; }
        }

        /// <summary>
        /// Absolute
        /// </summary>
        public string fenladex_absolute
        {
          get { return @"Absolute"; }
        }

        /// <summary>
        /// {Delete}
        /// </summary>
        public string fenladex_accel_key_delete
        {
          // Braces enclose a key name rather than display text. This is the key that belongs with
          // fenladex_accel_text_delete.
          get { return @"{Delete}"; }
        }

        /// <summary>
        /// {Enter}
        /// </summary>
        public string fenladex_accel_key_enter
        {
          // This is a key name in braces, used as a shortcut key rather than shown as a caption.
          get { return @"{Enter}"; }
        }

        /// <summary>
        /// {Home}
        /// </summary>
        public string fenladex_accel_key_first
        {
          // This key is paired with fenladex_accel_text_first. The key and caption keys share the
          // suffix "first", so changing one side means checking the other.
          get { return @"{Home}"; }
        }

        /// <summary>
        /// {Insert}
        /// </summary>
        public string fenladex_accel_key_insert
        {
          get { return @"{Insert}"; }
        }

        /// <summary>
        /// {End}
        /// </summary>
        public string fenladex_accel_key_last
        {
          get { return @"{End}"; }
        }

        /// <summary>
        /// {F4}
        /// </summary>
        public string fenladex_accel_key_new
        {
          // This is the shortcut key for the "new" action; its caption is fenladex_accel_text_new.
          get { return @"{F4}"; }
        }

        /// <summary>
        /// {F8}
        /// </summary>
        public string fenladex_accel_key_next
        {
          // This is the shortcut key for the "next" action; its caption is fenladex_accel_text_next.
          get { return @"{F8}"; }
        }

        /// <summary>
        /// {F2}
        /// </summary>
        public string fenladex_accel_key_previous
        {
          // This is the shortcut key for the "previous" action; its caption is
          // fenladex_accel_text_previous.
          get { return @"{F2}"; }
        }

        /// <summary>
        /// {F3}
        /// </summary>
        public string fenladex_accel_key_search
        {
          // This is the shortcut key for the "search" action; its caption is
          // fenladex_accel_text_search.
          get { return @"{F3}"; }
        }

        /// <summary>
        /// {F10}
        /// </summary>
        public string fenladex_accel_key_search_first
        {
          // This is a second search key, for "search_first". No matching caption key appears here.
          get { return @"{F10}"; }
        }

        /// <summary>
        /// {F5}
        /// </summary>
        public string fenladex_accel_key_update
        {
          // This is the shortcut key for the "update" action; its caption is
          // fenladex_accel_text_update.
          get { return @"{F5}"; }
        }

        /// <summary>
        /// Delete
        /// </summary>
        public string fenladex_accel_text_delete
        {
          get { return @"Delete"; }
        }

        /// <summary>
        /// Home
        /// </summary>
        public string fenladex_accel_text_first
        {
          get { return @"Home"; }
        }

        /// <summary>
        /// Save &New
        /// </summary>
        public string fenladex_accel_text_insert
        {
          // The mnemonic here is "N". This caption is paired with the insert key, not with
          // fenladex_accel_text_new.
          get { return @"Save &New"; }
        }

        /// <summary>
        /// End
        /// </summary>
        public string fenladex_accel_text_last
        {
          get { return @"End"; }
        }

        /// <summary>
        /// New
        /// </summary>
        public string fenladex_accel_text_new
        {
          get { return @"New"; }
        }

        /// <summary>
        /// Next
        /// </summary>
        public string fenladex_accel_text_next
        {
          get { return @"Next"; }
        }

        /// <summary>
        /// Previo&us
        /// </summary>
        public string fenladex_accel_text_previous
        {
          // The ampersand sits inside the word, so the mnemonic is "u" rather than the first
          // letter.
          get { return @"Previo&us"; }
        }

        /// <summary>
        /// Search...
        /// </summary>
        public string fenladex_accel_text_search
        {
          get { return @"Search..."; }
        }

        /// <summary>
        /// Update
        /// </summary>
        public string fenladex_accel_text_update
        {
          get { return @"Update"; }
        }

        /// <summary>
        /// Access Control
        /// </summary>
        public string fenladex_access_control
        {
          get { return @"Access Control"; }
        }

        /// <summary>
        /// Your privacy is at stake because this environment is not secured. You may want to ask your system administrator to activate access control.
        /// </summary>
        public string fenladex_access_is_not_secured
        {
          get { return @"Your privacy is at stake because this environment is not secured. You may want to ask your system administrator to activate access control."; }
        }

        /// <summary>
        /// Is your subscription acknowledged?
        /// </summary>
        public string fenladex_acknowledged_flag
        {
          get { return @"Is your subscription acknowledged?"; }
        }

        /// <summary>
        /// Acknowledged Flag(s)
        /// </summary>
        public string fenladex_acknowledged_flags
        {
          get { return @"Acknowledged Flag(s)"; }
        }

        /// <summary>
        /// Action
        /// </summary>
        public string fenladex_action
        {
          get { return @"Action"; }
        }

        /// <summary>
        /// Associated to Action Tag(s)
        /// </summary>
        public string fenladex_action_categories
        {
          get { return @"Associated to Action Tag(s)"; }
        }

        /// <summary>
        /// Action Tag
        /// </summary>
        public string fenladex_action_category
        {
          get { return @"Action Tag"; }
        }

        /// <summary>
        /// Exclude
        /// </summary>
        public string fenladex_action_category_action
        {
          // The key says "action" but the text is "Exclude". Callers look values up by key, so
          // change the text and never rename the key.
          get { return @"Exclude"; }
        }

        /// <summary>
        /// System
        /// </summary>
        public string fenladex_action_category_error
        {
          // The key says "error" but the text is "System". Callers depend on the key name, not on
          // the words shown.
          get { return @"System"; }
        }

        /// <summary>
        /// Action
        /// </summary>
        public string fenladex_action_ind
        {
          // This returns the same text as fenladex_action. Each key is kept separately, so the two
          // can be translated independently.
          get { return @"Action"; }
        }

        /// <summary>
        /// Action Moment
        /// </summary>
        public string fenladex_action_moment
        {
          get { return @"Action Moment"; }
        }

        /// <summary>
        /// After main default query from client/broker
        /// </summary>
        public string fenladex_action_moment_after
        {
          get { return @"After main default query from client/broker"; }
        }

        /// <summary>
        /// Before main update default query from client
        /// </summary>
        public string fenladex_action_moment_before
        {
          get { return @"Before main update default query from client"; }
        }

        /// <summary>
        /// Moment
        /// </summary>
        public string fenladex_action_moment_ind
        {
          get { return @"Moment"; }
        }

        /// <summary>
        /// Action Moment(s)
        /// </summary>
        public string fenladex_action_moments
        {
          get { return @"Action Moment(s)"; }
        }

        /// <summary>
        /// Draritix Control, Draritix Query Tool, Draritix Composer, and Draritix Studio license N-Off-1
        /// </summary>
        public string fenladex_action_requires_license_on_any_fenladex_product
        {
          get { return @"Draritix Control, Draritix Query Tool, Draritix Composer, and Draritix Studio license N-Off-1"; }
        }

        /// <summary>
        /// Draritix Composer license N-Off
        /// </summary>
        public string fenladex_action_requires_license_on_draritix_composition
        {
          get { return @"Draritix Composer license N-Off"; }
        }

        /// <summary>
        /// Draritix Control license N-Off
        /// </summary>
        public string fenladex_action_requires_license_on_draritix_control
        {
          get { return @"Draritix Control license N-Off"; }
        }

        /// <summary>
        /// Draritix Query Tool license N-Off
        /// </summary>
        public string fenladex_action_requires_license_on_draritix_query_tool
        {
          get { return @"Draritix Query Tool license N-Off"; }
        }

        /// <summary>
        /// Draritix Studio license N-Off
        /// </summary>
        public string fenladex_action_requires_license_on_draritix_studio
        {
          get { return @"Draritix Studio license N-Off"; }
        }

        /// <summary>
        /// ^option^ option for ^fenladex^ license
        /// </summary>
        public string fenladex_action_requires_license_on_option_in_parameter
        {
          // Both ^option^ and ^fenladex^ are placeholders that are filled in at runtime. Renaming
          // either of them in this text breaks the substitution.
          get { return @"^option^ option for ^fenladex^ license"; }
        }

        /// <summary>
        /// ^package^ interface package for ^fenladex^ license
        /// </summary>
        public string fenladex_action_requires_license_on_package_in_parameter
        {
          // ^package^ and ^fenladex^ are placeholders and must stay as written.
          get { return @"^package^ interface package for ^fenladex^ license"; }
        }

        /// <summary>
        /// Action(s)
        /// </summary>
        public string fenladex_actions
        {
          get { return @"Action(s)"; }
        }

        /// <summary>
        /// Action Specification
        /// </summary>
        public string fenladex_action_specification
        {
          get { return @"Action Specification"; }
        }

        /// <summary>
        /// Action Specification (CDATA)
        /// </summary>
        public string fenladex_action_specification_l
        {
          // The "_l" suffix pairs with the key without the suffix. Here that variant adds
          // "(CDATA)".
          get { return @"Action Specification (CDATA)"; }
        }

        /// <summary>
        /// Action Specification(s)
        /// </summary>
        public string fenladex_action_specifications
        {
          get { return @"Action Specification(s)"; }
        }

        /// <summary>
        /// Activated role(s)
        /// </summary>
        public string fenladex_activated_roles
        {
          get { return @"Activated role(s)"; }
        }

        /// <summary>
        /// Active
        /// </summary>
        public string fenladex_active
        {
          get { return @"Active"; }
        }

        /// <summary>
        /// Active Session
        /// </summary>
        public string fenladex_active_session
        {
          get { return @"Active Session"; }
        }

        /// <summary>
        /// Active Session(s)
        /// </summary>
        public string fenladex_active_sessions
        {
          get { return @"Active Session(s)"; }
        }

        /// <summary>
        /// Add
        /// </summary>
        public string fenladex_add
        {
          get { return @"Add"; }
        }

        /// <summary>
        /// Add Block
        /// </summary>
        public string fenladex_add_block
        {
          get { return @"Add Block"; }
        }

        /// <summary>
        /// Ask Document Property
        /// </summary>
        public string fenladex_add_document_property
        {
          get { return @"Ask Document Property"; }
        }

        /// <summary>
        /// Add Field
        /// </summary>
        public string fenladex_add_field
        {
          get { return @"Add Field"; }
        }

        /// <summary>
        /// Add Hook
        /// </summary>
        public string fenladex_add_hook
        {
          get { return @"Add Hook"; }
        }

        /// <summary>
        /// Add Item
        /// </summary>
        public string fenladex_add_item
        {
          get { return @"Add Item"; }
        }

        /// <summary>
        /// Additional Information
        /// </summary>
        public string fenladex_additional_information
        {
          get { return @"Additional Information"; }
        }

        /// <summary>
        /// SELECT Clause
        /// </summary>
        public string fenladex_additional_select_clause
        {
          get { return @"SELECT Clause"; }
        }

        /// <summary>
        /// SELECT Clause (CDATA)
        /// </summary>
        public string fenladex_additional_select_clause_l
        {
          // This is the "(CDATA)" variant of fenladex_additional_select_clause.
          get { return @"SELECT Clause (CDATA)"; }
        }

        /// <summary>
        /// SELECT Clause(s)
        /// </summary>
        public string fenladex_additional_select_clauses
        {
          get { return @"SELECT Clause(s)"; }
        }

        /// <summary>
        /// WHERE Clause
        /// </summary>
        public string fenladex_additional_where_clause
        {
          get { return @"WHERE Clause"; }
        }

        /// <summary>
        /// WHERE Clause (CDATA)
        /// </summary>
        public string fenladex_additional_where_clause_l
        {
          // This is the "(CDATA)" variant of fenladex_additional_where_clause.
          get { return @"WHERE Clause (CDATA)"; }
        }

        /// <summary>
        /// WHERE Clause(s)
        /// </summary>
        public string fenladex_additional_where_clauses
        {
          get { return @"WHERE Clause(s)"; }
        }

        /// <summary>
        /// Add Label
        /// </summary>
        public string fenladex_add_label
        {
          get { return @"Add Label"; }
        }

        /// <summary>
        /// Add Model
        /// </summary>
        public string fenladex_add_model
        {
          get { return @"Add Model"; }
        }

        /// <summary>
        /// Add N&ew
        /// </summary>
        public string fenladex_add_new
        {
          // The mnemonic is "e" inside "New". Translators should choose a letter that does not
          // clash with other captions on the same menu.
          get { return @"Add N&ew"; }
        }

        /// <summary>
        /// Add Order
        /// </summary>
        public string fenladex_add_order
        {
          get { return @"Add Order"; }
        }

        /// <summary>
        /// Add Order(s)
        /// </summary>
        public string fenladex_add_orders
        {
          get { return @"Add Order(s)"; }
        }

        /// <summary>
        /// Act Parameter
        /// </summary>
        public string fenladex_add_parameter
        {
          // The text does not follow the key name; the value is returned as written.
          get { return @"Act Parameter"; }
        }

        /// <summary>
        /// Add Pending Change
        /// </summary>
        public string fenladex_add_pending_change
        {
          get { return @"Add Pending Change"; }
        }

        /// <summary>
        /// Ask Property
        /// </summary>
        public string fenladex_add_property
        {
          // The text "Ask" differs from the "add" in the key name. Lookups depend only on the key.
          get { return @"Ask Property"; }
        }

        /// <summary>
        /// Add Resource
        /// </summary>
        public string fenladex_add_resource
        {
          get { return @"Add Resource"; }
        }

        /// <summary>
        /// Add &Row
        /// </summary>
        public string fenladex_add_row
        {
          // The mnemonic is "R".
          get { return @"Add &Row"; }
        }

        /// <summary>
        /// Add a new row to ^page_1^ and ^attachment_text^.
        /// </summary>
        public string fenladex_add_row_supertip
        {
          // ^page_1^ and ^attachment_text^ are placeholders, filled in by the caller.
          get { return @"Add a new row to ^page_1^ and ^attachment_text^."; }
        }

        /// <summary>
        /// Add Supertip
        /// </summary>
        public string fenladex_add_supertip
        {
          get { return @"Add Supertip"; }
        }

        /// <summary>
        /// Ad&d to named sql's
        /// </summary>
        public string fenladex_add_to_named_sqls
        {
          // The mnemonic is "d", the second letter of "Add".
          get { return @"Ad&d to named sql's"; }
        }

        /// <summary>
        /// Adobe PDF
        /// </summary>
        public string fenladex_adobe_pdf
        {
          get { return @"Adobe PDF"; }
        }

        /// <summary>
        /// PDF-document
        /// </summary>
        public string fenladex_adobe_pdf_document
        {
          get { return @"PDF-document"; }
        }

        /// <summary>
        /// Advanced
        /// </summary>
        public string fenladex_advanced
        {
          get { return @"Advanced"; }
        }

        /// <summary>
        /// Afar
        /// </summary>
        public string fenladex_afar
        {
          get { return @"Afar"; }
        }

        /// <summary>
        /// Afrikaans
        /// </summary>
        public string fenladex_afrikaans
        {
          get { return @"Afrikaans"; }
        }

        /// <summary>
        /// Akan
        /// </summary>
        public string fenladex_akan
        {
          get { return @"Akan"; }
        }

        /// <summary>
        /// Albanian
        /// </summary>
        public string fenladex_albanian
        {
          get { return @"Albanian"; }
        }

        /// <summary>
        /// All Postings
        /// </summary>
        public string fenladex_ale
        {
          // This returns the same text as fenladex_apn. The two keys stay separate so that they can
          // be translated separately.
          get { return @"All Postings"; }
        }

        /// <summary>
        /// To match historic behaviour, the temporal setting is to be based on an unique key which is not relative nor one of several alternatives.
        /// </summary>
        public string fenladex_aleatr246_documentation
        {
          // Keys ending in "_documentation" and "_user_message" come in pairs that share a code.
          // The user message is the short text, and the documentation gives the longer
          // explanation.
          get { return @"To match historic behaviour, the temporal setting is to be based on an unique key which is not relative nor one of several alternatives."; }
        }

        /// <summary>
        /// Take a key to be accessed as of ^valid_at_date^ without relative or alternative temporal settings.
        /// </summary>
        public string fenladex_aleatr246_user_message
        {
          // ^valid_at_date^ is a placeholder for the date that is filled in when the message is
          // shown.
          get { return @"Take a key to be accessed as of ^valid_at_date^ without relative or alternative temporal settings."; }
        }

        /// <summary>
        /// All Postings (Old)
        /// </summary>
        public string fenladex_ale_id
        {
          get { return @"All Postings (Old)"; }
        }

        /// <summary>
        /// All Posting Catalogue (Old)
        /// </summary>
        public string fenladex_ale_ids
        {
          get { return @"All Posting Catalogue (Old)"; }
        }

        /// <summary>
        /// Alias
        /// </summary>
        public string fenladex_alias
        {
          get { return @"Alias"; }
        }

        /// <summary>
        /// Aliases
        /// </summary>
        public string fenladex_aliases
        {
          get { return @"Aliases"; }
        }

        /// <summary>
        /// All
        /// </summary>
        public string fenladex_all
        {
          get { return @"All"; }
        }

        /// <summary>
        /// All files
        /// </summary>
        public string fenladex_all_files
        {
          get { return @"All files"; }
        }

        /// <summary>
        /// Allow Changes Outside Blocks
        /// </summary>
        public string fenladex_allow_changes_outside_blocks
        {
          get { return @"Allow Changes Outside Blocks"; }
        }

        /// <summary>
        /// Allowed
        /// </summary>
        public string fenladex_allowed
        {
          get { return @"Allowed"; }
        }

        /// <summary>
        /// Allow Editing
        /// </summary>
        public string fenladex_allow_editing
        {
          get { return @"Allow Editing"; }
        }

        /// <summary>
        /// Nulls Allowed
        /// </summary>
        public string fenladex_allow_nulls
        {
          get { return @"Nulls Allowed"; }
        }

        /// <summary>
        /// All rights reserved
        /// </summary>
        public string fenladex_all_rights_reserved
        {
          get { return @"All rights reserved"; }
        }

        /// <summary>
        /// All Values
        /// </summary>
        public string fenladex_all_values
        {
          get { return @"All Values"; }
        }

        /// <summary>
        /// All with file pattern(s)
        /// </summary>
        public string fenladex_all_with_file_pattern
        {
          get { return @"All with file pattern(s)"; }
        }

        /// <summary>
        /// Always Load From Remote Location
        /// </summary>
        public string fenladex_always_load_from_remote_location
        {
          get { return @"Always Load From Remote Location"; }
        }

        /// <summary>
        /// If active, the portable version of the Draritix Query Tool will always load a certain data element from the remote location, including any licensing information. If not, it will try using a local source, if present.
        /// </summary>
        public string fenladex_always_load_from_remote_location_tip
        {
          get { return @"If active, the portable version of the Draritix Query Tool will always load a certain data element from the remote location, including any licensing information. If not, it will try using a local source, if present."; }
        }

        /// <summary>
        /// Amharic
        /// </summary>
        public string fenladex_amharic
        {
          get { return @"Amharic"; }
        }

        /// <summary>
        /// &
        /// </summary>
        public string fenladex_ampersand_word
        {
          // The whole value is a single ampersand. Any caller that treats "&" as a mnemonic marker
          // would consume it rather than show it.
          get { return @"&"; }
        }

        /// <summary>
        /// Anchored
        /// </summary>
        public string fenladex_anchored
        {
          get { return @"Anchored"; }
        }

        /// <summary>
        /// Anchor to Block
        /// </summary>
        public string fenladex_anchor_to_block
        {
          get { return @"Anchor to Block"; }
        }

        /// <summary>
        /// Anchor to Corner
        /// </summary>
        public string fenladex_anchor_to_corner
        {
          get { return @"Anchor to Corner"; }
        }

        /// <summary>
        /// An error has occurred:
        /// </summary>
        public string fenladex_an_error_occured
        {
          get { return @"An error has occurred:"; }
        }

        /// <summary>
        /// On &start business rules processing? 
        /// Pressing &No will exit normally; you will be prompted for cancelling the form.
        /// Pressing &Cancel will exit the program immediately with a failure return code.
        /// </summary>
        public string fenladex_an_error_occured_continue
        {
          // This is a verbatim string, so the two line breaks inside it are part of the returned
          // text. The message therefore appears as three lines. Each ampersand marks a mnemonic
          // letter (S, N, C), and those must still match the buttons the message describes.
          get { return @"On &start business rules processing? 
Pressing &No will exit normally; you will be prompted for cancelling the form.
Pressing &Cancel will exit the program immediately with a failure return code."; }
        }

        /// <summary>
        /// ANSI Joins
        /// </summary>
        public string fenladex_ansi_joins
        {
          get { return @"ANSI Joins"; }
        }

        /// <summary>
        /// Use ANSI join syntax?
        /// </summary>
        public string fenladex_ansi_joins_flag
        {
          get { return @"Use ANSI join syntax?"; }
        }

        /// <summary>
        /// ANSI Join Syntax Flag(s)
        /// </summary>
        public string fenladex_ansi_joins_flags
        {
          get { return @"ANSI Join Syntax Flag(s)"; }
        }

        /// <summary>
        /// Answer
        /// </summary>
        public string fenladex_answer
        {
          get { return @"Answer"; }
        }

        /// <summary>
        /// Answer(s)
        /// </summary>
        public string fenladex_answers
        {
          get { return @"Answer(s)"; }
        }

        /// <summary>
        /// Anti-dated actions are only possible when followed by updates which do't change earlier history. A change to recorded history has been detected since the last modification on or before the specified date ^change_date^; the latest modification has been recorded at ^max_modif_date^. Terminating the query.
        /// </summary>
        public string fenladex_anti_date_not_possible_before_later_history
        {
          // Two placeholders, ^change_date^ and ^max_modif_date^, are filled in at runtime. Keep
          // both names unchanged.
          get { return @"Anti-dated actions are only possible when followed by updates which do't change earlier history. A change to recorded history has been detected since the last modification on or before the specified date ^change_date^; the latest modification has been recorded at ^max_modif_date^. Terminating the query."; }
        }

        /// <summary>
        /// All Postings
        /// </summary>
        public string fenladex_apn
        {
          get { return @"All Postings"; }
        }

        /// <summary>
        /// All
        /// </summary>
        public string fenladex_apn_all
        {
          // This returns the same text as fenladex_all, under a different key.
          get { return @"All"; }
        }

        /// <summary>
        /// Use paging setting to avoid unexpected huge rowsets, for example by not using a required filter.
        /// </summary>
        public string fenladex_apnatr040_documentation
        {
          get { return @"Use paging setting to avoid unexpected huge rowsets, for example by not using a required filter."; }
        }

        /// <summary>
        /// To avoid this dialog to come up at all, make sure any required filter is applied and consider using table function syntax if it is a parameterized virtual table.
        /// <p>
        /// Press Yes to show a limited rowset.
        /// </summary>
        public string fenladex_apnatr040_user_message
        {
          // The line breaks and the "<p>" marker are returned exactly as written, so whatever
          // displays this text sees markup, not a rendered paragraph. Keep the marker on a line of
          // its own to preserve that layout.
          get { return @"To avoid this dialog to come up at all, make sure any required filter is applied and consider using table function syntax if it is a parameterized virtual table.
<p>
Press Yes to show a limited rowset."; }
        }

        /// <summary>
        /// Retrying should only be done if the cause is temporarily and has been resolved. Check that the schema and the version number of the server are correct. Verify the version table in the CD_FENLADEX database contains your application and your version. Consult your database administrator for resolving the error.
        /// </summary>
        public string fenladex_apnatr056_documentation
        {
          get { return @"Retrying should only be done if the cause is temporarily and has been resolved. Check that the schema and the version number of the server are correct. Verify the version table in the CD_FENLADEX database contains your application and your version. Consult your database administrator for resolving the error."; }
        }

        /// <summary>
        /// 
        /// Do not Continue or Retry unless the cause of this error has been resolved.
        /// <p>
        /// While persisting, there have been ^version_exists^ attempts to find the correct version.
        /// </summary>
        public string fenladex_apnatr056_user_message
        {
          // The text begins with a line break, because the verbatim literal opens straight onto a
          // new line. Keep it when editing, since it is part of the returned value.
          // ^version_exists^ is a placeholder that is filled in with a count.
          get { return @"
Do not Continue or Retry unless the cause of this error has been resolved.
<p>
While persisting, there have been ^version_exists^ attempts to find the correct version."; }
        }

        /// <summary>
        /// Contact the copyright holder or distributor of this software to submit a defect report.
        /// </summary>
        public string fenladex_apnatr059_documentation
        {
          get { return @"Contact the copyright holder or distributor of this software to submit a defect report."; }
        }

        /// <summary>
        /// Press Retry to submit a defect report.
        /// </summary>
        public string fenladex_apnatr059_user_message
        {
          get { return @"Press Retry to submit a defect report."; }
        }

        /// <summary>
        /// An unexpected situation has been encountered by the processing rules. An allocation mistake may be involved. Press Retry to submit a defect report. Before doing so, review the situation for possible causes.
        /// </summary>
        public string fenladex_apnatr060_documentation
        {
          get { return @"An unexpected situation has been encountered by the processing rules. An allocation mistake may be involved. Press Retry to submit a defect report. Before doing so, review the situation for possible causes."; }
        }

        /// <summary>
        /// An unexpected situation has been encountered by the processing rules. An allocation mistake may be involved. Press Retry to submit a defect report.
        /// </summary>
        public string fenladex_apnatr060_user_message
        {
          get { return @"An unexpected situation has been encountered by the processing rules. An allocation mistake may be involved. Press Retry to submit a defect report."; }
        }

        /// <summary>
        /// It is not possible to contact the Draritix Client Helpdesk system. Maybe
        /// <UL>
        /// <LI>there is no direct web connectivity (for example, a different proxy URL must be used, which can be configured in connection settings of this product)
        /// <LI>the helpdesk system is temporarily unavailable
        /// <LI>your access settings have not been enabled for the Draritix Client Helpdesk system
        /// <LI>for this particular implementation, the helpdesk is not available
        /// </UL>
        /// 
        /// Please contact your technical implementation partner or client support services for further questions.
        /// </summary>
        public string fenladex_apnatr061_documentation
        {
          // The HTML-style list tags and the blank line before the closing sentence are part of
          // the returned value. Reflowing the literal changes the text users get.
          get { return @"It is not possible to contact the Draritix Client Helpdesk system. Maybe
<UL>
<LI>there is no direct web connectivity (for example, a different proxy URL must be used, which can be configured in connection settings of this product)
<LI>the helpdesk system is temporarily unavailable
<LI>your access settings have not been enabled for the Draritix Client Helpdesk system
<LI>for this particular implementation, the helpdesk is not available
</UL>

Please contact your technical implementation partner or client support services for further questions."; }
        }

        /// <summary>
        /// It is not possible to contact the Draritix Client Helpdesk system. Correct your web connectivity if this behaviour is not expected.
        /// </summary>
        public string fenladex_apnatr061_user_message
        {
          get { return @"It is not possible to contact the Draritix Client Helpdesk system. Correct your web connectivity if this behaviour is not expected."; }
        }

        /// <summary>
        /// You can make sure the helpdesk receives your timely error report. In return, you will get a better service to prevent this problem from occurring and to resolve it quicker if an issue does occur.
        /// </summary>
        public string fenladex_apnatr062_documentation
        {
          get { return @"You can make sure the helpdesk receives your timely error report. In return, you will get a better service to prevent this problem from occurring and to resolve it quicker if an issue does occur."; }
        }

        public string fenladex_apnatr062_user_message
        {
          // Unlike the other keys, this text is not a literal here; it is read through
          // Accessors.EmbeddedStringReader using the key 16735, so editing this file does not
          // change what users see for it. Keep the number as it stands: a different value would
          // return a different stored text.
          get { return Accessors.EmbeddedStringReader.ReadString(16735); }
        }

        /// <summary>
        /// Draritix technical implementation partners have access to more self-service functionality. For example, additional  information can be directly attached to system failure reports just before submitting them. A great benefit is the ability to track the status of the report including all communication. Of course, you can always create reports on behalf of a customer this way.
        /// <p>
        /// Fields for your login are available in the form. If you already know such login, you can enter it directly.
        /// <p>
        /// Create a free account on the Draritix Client Helpdesk such access is not yet available. After applying for access, you will be notified about the status and you can register a report.
        /// </summary>
        public string fenladex_apnatr063_documentation
        {
          // The "<p>" markers and the line breaks between paragraphs belong to the returned text.
          // Keep them on separate lines, as the other documentation texts do.
          get { return @"Draritix technical implementation partners have access to more self-service functionality. For example, additional  information can be directly attached to system failure reports just before submitting them. A great benefit is the ability to track the status of the report including all communication. Of course, you can always create reports on behalf of a customer this way.
<p>
Fields for your login are available in the form. If you already know such login, you can enter it directly.
<p>
Create a free account on the Draritix Client Helpdesk such access is not yet available. After applying for access, you will be notified about the status and you can register a report."; }
        }

        /// <summary>
        /// Join our community and make life easier on the trenches by registering errors. Apply for a free account. Reserved for technical implementation partners. Optional for clients. For questions pertaining to a certain implementation, contact your selected support partner or Draritix support.
        /// </summary>
        public string fenladex_apnatr063_user_message
        {
          get { return @"Join our community and make life easier on the trenches by registering errors. Apply for a free account. Reserved for technical implementation partners. Optional for clients. For questions pertaining to a certain implementation, contact your selected support partner or Draritix support."; }
        }

        /// <summary>
        /// Registration of a a defect to the Draritix Client Helpdesk makes life of everyone involved easier. Please consider registering next time. Having a free login is a benefit, as well.
        /// <p>
        /// It has not (yet) been decided whether the Draritix Client Helpdesk will be available for each and every implementation. We regret any inconvenience and hope the situation can still be resolved for you. Please check your mail on a timely basis.
        /// </summary>
        public string fenladex_apnatr064_documentation
        {
          // This is a multi-line verbatim text. The paragraph marker and the line breaks are part
          // of the value.
          get { return @"Registration of a a defect to the Draritix Client Helpdesk makes life of everyone involved easier. Please consider registering next time. Having a free login is a benefit, as well.
<p>
It has not (yet) been decided whether the Draritix Client Helpdesk will be available for each and every implementation. We regret any inconvenience and hope the situation can still be resolved for you. Please check your mail on a timely basis."; }
        }

        /// <summary>
        /// We regret any inconvenience caused. The login information provided was not found. You may need to sign up for a free account.
        /// </summary>
        public string fenladex_apnatr064_user_message
        {
          get { return @"We regret any inconvenience caused. The login information provided was not found. You may need to sign up for a free account."; }
        }

        /// <summary>
        /// We appreciate your thoughtfulness. Sometimes, obstacles arise due to misunderstandings, and we sincerely value your support to identify them.
        /// </summary>
        public string fenladex_apnatr065_documentation
        {
          get { return @"We appreciate your thoughtfulness. Sometimes, obstacles arise due to misunderstandings, and we sincerely value your support to identify them."; }
        }

        /// <summary>
        /// Thank you for submitting your failure report.
        /// </summary>
        public string fenladex_apnatr065_user_message
        {
          get { return @"Thank you for submitting your failure report."; }
        }

        /// <summary>
        /// Your input is highly appreciated.
        /// </summary>
        public string fenladex_apnatr066_documentation
        {
          get { return @"Your input is highly appreciated."; }
        }

        /// <summary>
        /// Thank you for submitting the failure, again.
        /// </summary>
        public string fenladex_apnatr066_user_message
        {
          get { return @"Thank you for submitting the failure, again."; }
        }

        /// <summary>
        /// This process is executed for every failure. Having the identification allows correlation with other reports. Having no duplicates makes it all more efficient. 
        /// <p>
        /// Temporarily storing data as close to the point of origin is a well-established pattern for generating interactive reports with excellent performance.
        /// </summary>
        public string fenladex_apnatr067_documentation
        {
          // The first line ends in a trailing space before the line break, and that space is part
          // of the returned text.
          get { return @"This process is executed for every failure. Having the identification allows correlation with other reports. Having no duplicates makes it all more efficient. 
<p>
Temporarily storing data as close to the point of origin is a well-established pattern for generating interactive reports with excellent performance."; }
        }

        /// <summary>
        /// Making a mistake is human, caused by having to deal with complexity that often cannot be avoided.
        /// </summary>
        public string fenladex_apnatr067_user_message
        {
          get { return @"Making a mistake is human, caused by having to deal with complexity that often cannot be avoided."; }
        }

        /// <summary>
        /// This can happen if the same error situation occurs while processing this report. Or the Draritix Client Helpdesk could not be contacted.
        /// </summary>
        public string fenladex_apnatr068_documentation
        {
          get { return @"This can happen if the same error situation occurs while processing this report. Or the Draritix Client Helpdesk could not be contacted."; }
        }

        /// <summary>
        /// an issue related to reporting problems of different issues
        /// </summary>
        public string fenladex_apnatr068_user_message
        {
          // This text begins in lower case. It reads as a fragment that is built into a longer
          // sentence.
          get { return @"an issue related to reporting problems of different issues"; }
        }

        /// <summary>
        /// It is possible that the emailing protocol is not present or not reachable over the network or not configured. The email address revolves the connection and cannot be enhanced with the users' name, as it is a bit more challenging for a machine to derive such information. Consequently, the aggregated error could not be persisted.
        /// </summary>
        public string fenladex_apnatr069_documentation
        {
          get { return @"It is possible that the emailing protocol is not present or not reachable over the network or not configured. The email address revolves the connection and cannot be enhanced with the users' name, as it is a bit more challenging for a machine to derive such information. Consequently, the aggregated error could not be persisted."; }
        }

        /// <summary>
        /// Has the emailing protocol been configured in Connection Settings? Try connection to the database to verify this configuration. Check this error message to verify the email addressed involved. Your company's email policies may be enforced on this action.
        /// </summary>
        public string fenladex_apnatr069_user_message
        {
          get { return @"Has the emailing protocol been configured in Connection Settings? Try connection to the database to verify this configuration. Check this error message to verify the email addressed involved. Your company's email policies may be enforced on this action."; }
        }

        /// <summary>
        /// Please report problems to your company's administrator or system manager directly; definitely not to Draritix. Please verify your connectivity. Contact Draritix to set-up self-service access for this particular implementation.
        /// </summary>
        public string fenladex_apnatr070_documentation
        {
          get { return @"Please report problems to your company's administrator or system manager directly; definitely not to Draritix. Please verify your connectivity. Contact Draritix to set-up self-service access for this particular implementation."; }
        }

        /// <summary>
        /// Apologies for the inconvenience caused.
        /// </summary>
        public string fenladex_apnatr070_user_message
        {
          get { return @"Apologies for the inconvenience caused."; }
        }

        /// <summary>
        /// Obtain errors reported by various users with ability to submit solutions and rank existing ones
        /// </summary>
        public string fenladex_apnatr071_documentation
        {
          get { return @"Obtain errors reported by various users with ability to submit solutions and rank existing ones"; }
        }

        /// <summary>
        /// Did you consult the solutions which other users have submitted?
        /// </summary>
        public string fenladex_apnatr071_user_message
        {
          get { return @"Did you consult the solutions which other users have submitted?"; }
        }

        /// <summary>
        /// Learn from the solutions provided by other users and help them by providing a report with your input.
        /// </summary>
        public string fenladex_apnatr072_documentation
        {
          get { return @"Learn from the solutions provided by other users and help them by providing a report with your input."; }
        }

        /// <summary>
        /// Did you know other users may have provided solutions to this error?
        /// </summary>
        public string fenladex_apnatr072_user_message
        {
          get { return @"Did you know other users may have provided solutions to this error?"; }
        }

        /// <summary>
        /// Learn from the solutions provided by other users and help them by providing a report with your input. 
        /// <p>
        /// Draritix may contact you if additional input is required such as screenshots and executed queries. You can manage access at your convenience.
        /// </summary>
        public string fenladex_apnatr073_documentation
        {
          // The first line ends in a trailing space, and the paragraph break follows it; both are
          // kept in the value.
          get { return @"Learn from the solutions provided by other users and help them by providing a report with your input. 
<p>
Draritix may contact you if additional input is required such as screenshots and executed queries. You can manage access at your convenience."; }
        }

        /// <summary>
        /// Did you know there are solutions to this error?
        /// </summary>
        public string fenladex_apnatr073_user_message
        {
          get { return @"Did you know there are solutions to this error?"; }
        }

        /// <summary>
        /// Draritix is always willing to help out. Chances are this message would rarely come up.
        /// </summary>
        public string fenladex_apnatr074_documentation
        {
          get { return @"Draritix is always willing to help out. Chances are this message would rarely come up."; }
        }

        /// <summary>
        /// The helpdesk system cannot be reached for some reason. Please report this message.
        /// </summary>
        public string fenladex_apnatr074_user_message
        {
          get { return @"The helpdesk system cannot be reached for some reason. Please report this message."; }
        }

        /// <summary>
        /// The helpdesk system may not be available; contact Draritix if you doubt this is currently not the situation. When using a firewall, make sure the name is not blocked. (Voice over Internet Protocol, or Internet phones.)
        /// </summary>
        public string fenladex_apnatr075_documentation
        {
          get { return @"The helpdesk system may not be available; contact Draritix if you doubt this is currently not the situation. When using a firewall, make sure the name is not blocked. (Voice over Internet Protocol, or Internet phones.)"; }
        }

        /// <summary>
        /// Your web environment may not be ready for contacting Draritix.
        /// </summary>
        public string fenladex_apnatr075_user_message
        {
          get { return @"Your web environment may not be ready for contacting Draritix."; }
        }

        /// <summary>
        /// You can make sure the software will work on your system despite this inconstancy.
        /// </summary>
        public string fenladex_apnatr076_documentation
        {
          // The last documentation key in this file has no "_user_message" partner here.
          get { return @"You can make sure the software will work on your system despite this inconstancy."; }
        }
    }
}
