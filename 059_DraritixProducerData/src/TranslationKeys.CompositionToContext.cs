/*
 * Supplies fixed English texts for a block of translation keys, one read-only string property per
 * key, each getter returning a constant literal without reading or changing any state. Because
 * nothing is shared or computed, the properties can be read in any order, any number of times, and
 * each read gives the same text. Many texts are templates holding ${name} tokens, and these
 * getters return them with the tokens unfilled. The class is declared partial and implements
 * ITranslationKeys, so its members can be spread across several partial declarations of the same
 * class.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Translation keys for 'fenladex'.
  /// </summary>
  public partial class TranslationKeys : ITranslationKeys
  {
    
    /* fenladex_composition_hok_code_tip */
    public string fenladex_composition_hok_code_tip
    {
      // Each getter in this class returns a string literal. C# interns literals, so every read of
      // a key gives the same string instance, and callers may cache or compare the text without
      // copying it.
      get
      { 
        return "Unique identifier of the unit, for example the code of the table is the collection name.";
      }
    }
         
    /* fenladex_composition_hok_comment_tip */
    public string fenladex_composition_hok_comment_tip
    {
      get
      { 
        // fenladex_composition_mdl_comment_tip and fenladex_composition_suggestion_comment return
        // this same sentence. Each is its own literal in its own getter, so rewording one leaves
        // the other two keys unchanged.
        return "Optional residing information.";
      }
    }
         
    /* fenladex_composition_hok_definition_tip */
    public string fenladex_composition_hok_definition_tip
    {
      get
      { 
        return "Language-specific default definition.";
      }
    }
         
    /* fenladex_composition_hok_description_tip */
    public string fenladex_composition_hok_description_tip
    {
      get
      { 
        // The mdl, ppy and prr description tips return identical wording. Translations or edits
        // have to be applied to each key separately if they should stay aligned.
        return "Language-specific default label or name of the element.";
      }
    }
         
    /* fenladex_composition_hok_language_tip */
    public string fenladex_composition_hok_language_tip
    {
      get
      { 
        // The statement ends on the next line. That is only layout: the returned text stops at the
        // closing quote and has no trailing space or line break.
        return "Language of the label or name of this element."
          ;
      }
    }
         
    /* fenladex_composition_hok_load_order_tip */
    public string fenladex_composition_hok_load_order_tip
    {
      get
      { 
        // Only describes the load order field. The getter holds no position value, and nothing in
        // this class checks or orders hooks.
        return "Position of the hook in the load order."
          ;
      }
    }
         
    /* fenladex_composition_hok_location_url_tip */
    public string fenladex_composition_hok_location_url_tip
    {
      get
      { 
        // Plain descriptive text for the location field of a hook. It carries no address and
        // performs no validation of one.
        return "Location of the end point where the request should go."
          ;
      }
    }
         
    /* fenladex_composition_import_document */
    public string fenladex_composition_import_document
    {
      get
      { 
        // Like the install, remove, replace, upgrade and open-template labels in this class, the
        // text ends with a space followed by three periods.
        return "Import document from BEP server ...";
      }
    }
         
    /* fenladex_composition_import_document_supertip */
    public string fenladex_composition_import_document_supertip
    {
      get
      { 
        // Shares its stem with fenladex_composition_import_document above, which holds the short
        // label. This key holds the longer sentence for the same command.
        return "Import a document from the Local Composition Database into the Business Engine Program (BEP) server.";
      }
    }
         
    /* fenladex_composition_install_database */
    public string fenladex_composition_install_database
    {
      get
      { 
        return "Install Local Composition Database";
      }
    }
         
    /* fenladex_composition_install_model */
    public string fenladex_composition_install_model
    {
      get
      { 
        // Short label whose stem matches fenladex_composition_install_model_supertip below, which
        // carries the full explanation of the install command.
        return "Install model into repository from disc ...";
      }
    }
         
    /* fenladex_composition_install_model_supertip */
    public string fenladex_composition_install_model_supertip
    {
      get
      { 
        return "Install a file from disc as model into the repository on the server for this connection.";
      }
    }
         
    /* fenladex_composition_instructions_supertip */
    public string fenladex_composition_instructions_supertip
    {
      get
      { 
        return "";
      }
    }
         
    /* fenladex_composition_mdl_author_tip */
    public string fenladex_composition_mdl_author_tip
    {
      get
      { 
        return "Person that designed the model.";
      }
    }
         
    /* fenladex_composition_mdl_code_tip */
    public string fenladex_composition_mdl_code_tip
    {
      get
      { 
        // The example code in the text is written in capitals with underscores, which shows the
        // expected form of a model code to whoever reads the tip.
        return "Unique name of the model entry, for example CUSTOMER_VENDOR_XREF."
          ;
      }
    }
         
    /* fenladex_composition_mdl_comment_tip */
    public string fenladex_composition_mdl_comment_tip
    {
      get
      { 
        return "Optional residing information.";
      }
    }
         
    /* fenladex_composition_mdl_company_tip */
    public string fenladex_composition_mdl_company_tip
    {
      get
      { 
        return "Company that owns the model.";
      }
    }
         
    /* fenladex_composition_mdl_copyright_tip */
    public string fenladex_composition_mdl_copyright_tip
    {
      get
      { 
        return "Copyright information, should default to year and the name of the author and its employer in the current home language.";
      }
    }
         
    /* fenladex_composition_mdl_description_tip */
    public string fenladex_composition_mdl_description_tip
    {
      get
      { 
        return "Language-specific default label or name of the element."
          ;
      }
    }
         
    /* fenladex_composition_mdl_document_id_tip */
    public string fenladex_composition_mdl_document_id_tip
    {
      get
      { 
        // The sentence warns that several documents can share an id and the last one is installed.
        // It is purely text, and this getter enforces nothing about ids.
        return "Document id or code. Please note that the last external model document with the same id is installed in the Local Composition Database."
          ;
      }
    }
         
    /* fenladex_composition_mdl_name_tip */
    public string fenladex_composition_mdl_name_tip
    {
      get
      { 
        return "Preferred code of the element.";
      }
    }
         
    /* fenladex_composition_mdl_password_access_tip */
    public string fenladex_composition_mdl_password_access_tip
    {
      get
      { 
        // Like the edit and unlock password tips that follow, this returns only a description. No
        // password value is stored in or returned by this class.
        return "Password for access to the model.";
      }
    }
         
    /* fenladex_composition_mdl_password_edit_tip */
    public string fenladex_composition_mdl_password_edit_tip
    {
      get
      { 
        return "Password to edit a model.";
      }
    }
         
    /* fenladex_composition_mdl_password_unlock_central_model_tip */
    public string fenladex_composition_mdl_password_unlock_central_model_tip
    {
      get
      { 
        return "Password to unlock a System area model centrally.";
      }
    }
         
    /* fenladex_composition_mdl_version_tip */
    public string fenladex_composition_mdl_version_tip
    {
      get
      { 
        return "Version of the model.";
      }
    }
         
    /* fenladex_composition_model */
    public string fenladex_composition_model
    {
      get
      { 
        // Returns the singular label. The plural form is a separate key,
        // fenladex_composition_models, so the two wordings can change independently.
        return "Model";
      }
    }
         
    /* fenladex_composition_model_editor_form */
    public string fenladex_composition_model_editor_form
    {
      get
      { 
        // This key shares its text with fenladex_composition_model but stays a separate key for the
        // editor form title.
        return "Model";
      }
    }
         
    /* fenladex_composition_model_information */
    public string fenladex_composition_model_information
    {
      get
      { 
        // Template with two tokens that the getter returns unfilled. If ${code} were replaced by
        // ABC and ${description} by Sales, the text would read "Model ABC - Sales".
        return "Model ${code} - ${description}";
      }
    }
         
    /* fenladex_composition_model_instructions */
    public string fenladex_composition_model_instructions
    {
      get
      { 
        return "We advise to follow the onscreen instructions to configure the connection for Draritix Producer.";
      }
    }
         
    /* fenladex_composition_model_not_supported_too_old */
    public string fenladex_composition_model_not_supported_too_old
    {
      get
      { 
        // Holds seven tokens: the model code, followed by three version and build pairs for the
        // saved, new and oldest supported versions. The build tokens sit inside parentheses in the
        // literal.
        return "Model ${code} from version ${saved_version_with_timing} (${saved_build}) can no longer be updated in Draritix Producer ${new_version_with_timing} (${new_build}). The oldest model version supported is ${oldest_supported_version} (${oldest_supported_build})."
          ;
      }
    }
         
    /* fenladex_composition_model_repository_form */
    public string fenladex_composition_model_repository_form
    {
      get
      { 
        // The three tokens after "repository" sit directly next to each other with no spaces or
        // punctuation between them. Any separator in the final text therefore has to come from the
        // substituted values.
        return "Model ${code} in repository ${composition}${connection}${current_developer}";
      }
    }
         
    /* fenladex_composition_models */
    public string fenladex_composition_models
    {
      get
      { 
        return "Models";
      }
    }
         
    /* fenladex_composition_need_to_upgrade_restricted_document */
    public string fenladex_composition_need_to_upgrade_restricted_document
    {
      get
      { 
        // Holds two tokens, ${code} for the document and ${manual_save_code} at the end of the
        // second sentence. The period after that token is part of the literal.
        return "Cannot save document ${code}, because the current context mandates the latest version. Please upgrade manually ${manual_save_code}."
          ;
      }
    }
         
    /* fenladex_composition_open_template */
    public string fenladex_composition_open_template
    {
      get
      { 
        // Command label ending in a space and three periods. Its longer explanation is held by
        // fenladex_composition_open_template_supertip.
        return "Open template ...";
      }
    }
         
    /* fenladex_composition_open_template_supertip */
    public string fenladex_composition_open_template_supertip
    {
      get
      { 
        return "Open a Microsoft Word template for editing.";
      }
    }
         
    /* fenladex_composition_openxml_editor */
    public string fenladex_composition_openxml_editor
    {
      get
      { 
        return "OpenXML Editor/SDK";
      }
    }
         
    /* fenladex_composition_openxml_editor_supertip */
    public string fenladex_composition_openxml_editor_supertip
    {
      get
      { 
        return "Open Microsoft Word template for editing using constructs defined in the Microsoft Open XML Data Model.";
      }
    }
         
    /* fenladex_composition_parameter_values_supertip */
    public string fenladex_composition_parameter_values_supertip
    {
      get
      { 
        return "";
      }
    }
         
    /* fenladex_composition_ppy_description_tip */
    public string fenladex_composition_ppy_description_tip
    {
      get
      { 
        return "Language-specific default label or name of the element."
          ;
      }
    }
         
    /* fenladex_composition_ppy_expression_tip */
    public string fenladex_composition_ppy_expression_tip
    {
      get
      { 
        // The braces in the example have no leading dollar sign, so the text does not use the
        // ${...} token form found in this class's templates. It is example wording inside the
        // sentence.
        return "Textual expression of the parameter, for example {tag.value is set in activity}."
          ;
      }
    }
         
    /* fenladex_composition_ppy_name_tip */
    public string fenladex_composition_ppy_name_tip
    {
      get
      { 
        // The example parameter name "title" in this tip is the same word used as the example code
        // in fenladex_composition_prr_code_tip.
        return "Name of the parameter, for example title.";
      }
    }
         
    /* fenladex_composition_preferences */
    public string fenladex_composition_preferences
    {
      get
      { 
        return "Preferences";
      }
    }
         
    /* fenladex_composition_preferences_supertip */
    public string fenladex_composition_preferences_supertip
    {
      get
      { 
        return "Show preferences including the colors to be used when visualizing the contexts in tables, views and other database objects and the background color for the entries ins queries.";
      }
    }
         
    /* fenladex_composition_prr_code_tip */
    public string fenladex_composition_prr_code_tip
    {
      get
      { 
        // Unlike most tips in this class, this sentence has no final period, so the displayed text
        // ends directly after the example word.
        return "Internal code of the element, for example title";
      }
    }
         
    /* fenladex_composition_prr_current_value_tip */
    public string fenladex_composition_prr_current_value_tip
    {
      get
      { 
        return "Current value of the property."
          ;
      }
    }
         
    /* fenladex_composition_prr_default_value_tip */
    public string fenladex_composition_prr_default_value_tip
    {
      get
      { 
        // Tells the reader that a default value may still be empty. The getter itself always
        // returns this fixed sentence.
        return "Default value of the property. Please note that depending on the type of the property this still may be empty.";
      }
    }
         
    /* fenladex_composition_prr_description_tip */
    public string fenladex_composition_prr_description_tip
    {
      get
      { 
        return "Language-specific default label or name of the element."
          ;
      }
    }
         
    /* fenladex_composition_prr_display_flag_tip */
    public string fenladex_composition_prr_display_flag_tip
    {
      get
      { 
        return "Show the property at design time.";
      }
    }
         
    /* fenladex_composition_prr_document_property_name_tip */
    public string fenladex_composition_prr_document_property_name_tip
    {
      get
      { 
        // The {prr.code} reference uses single braces without a dollar sign, so it does not follow
        // the ${...} token form of the templates here and is returned as written.
        return "Name of the document property, default value is {prr.code}, which should be predominantly used in any Word template."
          ;
      }
    }
         
    /* fenladex_composition_prr_list_code_field_tip */
    public string fenladex_composition_prr_list_code_field_tip
    {
      get
      { 
        // The example expression holds single quotes inside the C# double-quoted literal. These
        // need no escaping, and they reach the caller unchanged.
        return "PL/SQL expression of the column in the list containing the values which should be stored, for example TO_CHAR (TEAM_ID, '9000')."
          ;
      }
    }
         
    /* fenladex_composition_prr_list_sort_expression_tip */
    public string fenladex_composition_prr_list_sort_expression_tip
    {
      get
      { 
        // The example names a column with no table prefix. This matches the wording of the
        // sentence, which asks for an expression without a table name.
        return "PL/SQL expression with no table name prefix, for example NAME.";
      }
    }
         
    /* fenladex_composition_prr_list_source_tip */
    public string fenladex_composition_prr_list_source_tip
    {
      get
      { 
        // Lists the accepted source kinds in one sentence. The braced LIST example has no dollar
        // sign, so it is not a ${...} template token.
        return "Database table, view, SELECT, WITH statement or reference to another LIST property of this context, for example something, something_else or {LIST.company.office_stad}."
          ;
      }
    }
         
    /* fenladex_composition_prr_list_value_field_tip */
    public string fenladex_composition_prr_list_value_field_tip
    {
      get
      { 
        // The double vertical bars in the example are ordinary characters in this literal. They
        // are shown to the reader as part of the sample expression.
        return "PL/SQL expression of the column in the list containing the values to display, for example TO_CHAR (TEAM_ID, '9000') || ' - ' || NAME."
          ;
      }
    }
         
    /* fenladex_composition_prr_list_where_clause_tip */
    public string fenladex_composition_prr_list_where_clause_tip
    {
      get
      { 
        // The single-quoted letter in the example condition is literal text. The key only
        // describes the where-clause field and checks no condition.
        return "PL/SQL condition for rows to appear in the list, for example ACTIVE_FLAG = 'J'."
          ;
      }
    }
         
    /* fenladex_composition_prr_mandatory_flag_tip */
    public string fenladex_composition_prr_mandatory_flag_tip
    {
      get
      { 
        // Wording for the mandatory flag. The getter returns text only and enforces no rule about
        // empty values.
        return "Select if the value should be non-empty or the value of the parameter should be non-empty.";
      }
    }
         
    /* fenladex_composition_prr_sorting_order_tip */
    public string fenladex_composition_prr_sorting_order_tip
    {
      get
      { 
        // States that the sequence starts at 1, so the first property has order 1 and the next has
        // 2. The number itself is stored elsewhere, not in this class.
        return "1-based sequence of the property. This is used in Word forms and on the Oracle forms to determine placement.";
      }
    }
         
    /* fenladex_composition_prr_value_tip */
    public string fenladex_composition_prr_value_tip
    {
      get
      { 
        // Note that fenladex_composition_prr_value_tip and fenladex_composition_prrvalue_tip below
        // differ only by one underscore and return different sentences, so lookups must use the
        // exact key name.
        return "Value to be used by default when saving using Draritix Producer.";
      }
    }
         
    /* fenladex_composition_prrvalue_tip */
    public string fenladex_composition_prrvalue_tip
    {
      get
      { 
        // The key name has no underscore between prr and value. This text describes a selected
        // list entry, unlike the default-value wording of fenladex_composition_prr_value_tip.
        return "Selected value in the list of values attached to the property."
          ;
      }
    }
         
    /* fenladex_composition_publish */
    public string fenladex_composition_publish
    {
      get
      { 
        // The parenthesised words are part of the label itself, so the text shown for the command
        // includes them.
        return "Publish the model (creator/developer/supplier)";
      }
    }
         
    /* fenladex_composition_publishing */
    public string fenladex_composition_publishing
    {
      get
      { 
        // Progress-style text ending in a space and three periods. It holds no placeholder for
        // what is being published.
        return "Publishing ...";
      }
    }
         
    /* fenladex_composition_publish_supertip */
    public string fenladex_composition_publish_supertip
    {
      get
      { 
        // Longer explanation for the publish command, paired by stem with
        // fenladex_composition_publish above.
        return "Publish the model in the Local Composition Database as a task also known as a release build.";
      }
    }
         
    /* fenladex_composition_query_tool_supertip */
    public string fenladex_composition_query_tool_supertip
    {
      get
      { 
        return "Show SQL statement to execute, data rows available where appropriate and more information about the query.";
      }
    }
         
    /* fenladex_composition_remove_block */
    public string fenladex_composition_remove_block
    {
      get
      { 
        return "Remove the block from the SAP form";
      }
    }
         
    /* fenladex_composition_remove_database */
    public string fenladex_composition_remove_database
    {
      get
      { 
        // Plain label for the database removal command. It has no matching supertip key in this
        // class.
        return "Remove Local Composition Database";
      }
    }
         
    /* fenladex_composition_remove_document_property */
    public string fenladex_composition_remove_document_property
    {
      get
      { 
        return "Remove document property";
      }
    }
         
    /* fenladex_composition_remove_field */
    public string fenladex_composition_remove_field
    {
      get
      { 
        return "Remove field";
      }
    }
         
    /* fenladex_composition_remove_hook */
    public string fenladex_composition_remove_hook
    {
      get
      { 
        return "Remove hook";
      }
    }
         
    /* fenladex_composition_remove_model */
    public string fenladex_composition_remove_model
    {
      get
      { 
        // Short label with a trailing space and three periods. Its longer sentence is
        // fenladex_composition_remove_model_supertip.
        return "Remove model from repository ...";
      }
    }
         
    /* fenladex_composition_remove_model_supertip */
    public string fenladex_composition_remove_model_supertip
    {
      get
      { 
        return "Remove a model from the repository on the server in the active connection by selecting from repository.";
      }
    }
         
    /* fenladex_composition_remove_parameter */
    public string fenladex_composition_remove_parameter
    {
      get
      { 
        return "Remove parameter";
      }
    }
         
    /* fenladex_composition_remove_resource */
    public string fenladex_composition_remove_resource
    {
      get
      { 
        return "Remove resource";
      }
    }
         
    /* fenladex_composition_replace_model_with_file */
    public string fenladex_composition_replace_model_with_file
    {
      get
      { 
        // Command label without a matching supertip key in this class. Its wording follows the
        // other from-disc commands here.
        return "Replace model with file from disc ...";
      }
    }
         
    /* fenladex_composition_repository_outdated_upgrade */
    public string fenladex_composition_repository_outdated_upgrade
    {
      get
      { 
        // Fixed message with no tokens, so it names no version number. Any version detail would
        // have to be shown through another key.
        return "A new minor version is available, please upgrade the repository.";
      }
    }
         
    /* fenladex_composition_ribbon_modeler */
    public string fenladex_composition_ribbon_modeler
    {
      get
      { 
        return "Modeler";
      }
    }
         
    /* fenladex_composition_rse_description_tip */
    public string fenladex_composition_rse_description_tip
    {
      get
      { 
        return "Language-specific description for the value of the string.";
      }
    }
         
    /* fenladex_composition_rse_language_tip */
    public string fenladex_composition_rse_language_tip
    {
      get
      { 
        // Describes the language field of a string resource. The getter returns the sentence and
        // does not inspect or terminate any string.
        return "Language in which the string is zero terminated.";
      }
    }
         
    /* fenladex_composition_rse_name_tip */
    public string fenladex_composition_rse_name_tip
    {
      get
      { 
        // The period inside the example constant name is part of the name as written, not the end
        // of the sentence.
        return "Name of the character constant, for example ALL.TRUE.";
      }
    }
         
    /* fenladex_composition_rse_value_tip */
    public string fenladex_composition_rse_value_tip
    {
      get
      { 
        // The single letter in the example is a constant value shown to the reader. This key only
        // describes the value field.
        return "Value of the character constant, for example J.";
      }
    }
         
    /* fenladex_composition_saved_repository_changes */
    public string fenladex_composition_saved_repository_changes
    {
      get
      { 
        return "Saved updated documents";
      }
    }
         
    /* fenladex_composition_save_wa */
    public string fenladex_composition_save_wa
    {
      get
      { 
        // The parenthesised remark and the trailing three periods are all part of the returned
        // label.
        return "Save working area (to be continued) ...";
      }
    }
         
    /* fenladex_composition_select_model */
    public string fenladex_composition_select_model
    {
      get
      { 
        return "Select model";
      }
    }
         
    /* fenladex_composition_select_model_form */
    public string fenladex_composition_select_model_form
    {
      get
      { 
        // ${composition} and ${current_developer} are adjacent with no separator between them, so
        // spacing between the two values has to come from the values themselves.
        return "Select a model to save a working area ${composition}${current_developer}";
      }
    }
         
    /* fenladex_composition_show_outline_supertip */
    public string fenladex_composition_show_outline_supertip
    {
      get
      { 
        return "Show outline of the selected context";
      }
    }
         
    /* fenladex_composition_show_repository */
    public string fenladex_composition_show_repository
    {
      get
      { 
        return "Show repository";
      }
    }
         
    /* fenladex_composition_show_repository_supertip */
    public string fenladex_composition_show_repository_supertip
    {
      get
      { 
        return "Show contents of the repository in an easily filterable list grouped by model and by submodel.";
      }
    }
         
    /* fenladex_composition_show_trace_supertip */
    public string fenladex_composition_show_trace_supertip
    {
      get
      { 
        return "Show information about the latest Draritix Producer call for which trace data has been enabled.";
      }
    }
         
    /* fenladex_composition_specify_master_model */
    public string fenladex_composition_specify_master_model
    {
      get
      { 
        return "Specify system area master model ...";
      }
    }
         
    /* fenladex_composition_suggestion_code */
    public string fenladex_composition_suggestion_code
    {
      get
      { 
        // Each suggestion key carries one token named after the field it suggests. Here it is
        // ${code}, and the description, instructions and name keys below use their own field
        // names.
        return "Suggested code for the instance model ${code}, change if required."
          ;
      }
    }
         
    /* fenladex_composition_suggestion_comment */
    public string fenladex_composition_suggestion_comment
    {
      get
      { 
        return "Optional residing information.";
      }
    }
         
    /* fenladex_composition_suggestion_description */
    public string fenladex_composition_suggestion_description
    {
      get
      { 
        // Holds the ${description} token. If it were replaced by Sales, the sentence would read
        // "Suggested description for the instance model Sales, change if required."
        return "Suggested description for the instance model ${description}, change if required."
          ;
      }
    }
         
    /* fenladex_composition_suggestion_instructions */
    public string fenladex_composition_suggestion_instructions
    {
      get
      { 
        // Uses the ${instructions} token in the same sentence pattern as the other suggestion
        // keys.
        return "Default instructions for the instance model ${instructions}, change if required."
          ;
      }
    }
         
    /* fenladex_composition_suggestion_name */
    public string fenladex_composition_suggestion_name
    {
      get
      { 
        // Uses the ${name} token in the same pattern as the code, description and instructions
        // suggestion keys.
        return "Suggested name for the instance model ${name}, change if required."
          ;
      }
    }
         
    /* fenladex_composition_template */
    public string fenladex_composition_template
    {
      get
      { 
        return "Template";
      }
    }
         
    /* fenladex_composition_templates */
    public string fenladex_composition_templates
    {
      get
      { 
        return "Templates";
      }
    }
         
    /* fenladex_composition_template_sample */
    public string fenladex_composition_template_sample
    {
      get
      { 
        // Singular label. The plural key below returns identical text, as its own comment notes.
        return "Template sample";
      }
    }
         
    /* fenladex_composition_template_samples */
    public string fenladex_composition_template_samples
    {
      get
      { 
        // This key returns the same text as fenladex_composition_template_sample, so both keys
        // currently show identical labels.
        return "Template sample";
      }
    }
         
    /* fenladex_composition_tools */
    public string fenladex_composition_tools
    {
      get
      { 
        return "Tools";
      }
    }
         
    /* fenladex_composition_upgrade_database */
    public string fenladex_composition_upgrade_database
    {
      get
      { 
        return "Upgrade Local Composition Database";
      }
    }
         
    /* fenladex_composition_upgrade_model */
    public string fenladex_composition_upgrade_model
    {
      get
      { 
        return "Upgrade model from repository ...";
      }
    }
         
    /* fenladex_composition_upgrade_model_supertip */
    public string fenladex_composition_upgrade_model_supertip
    {
      get
      { 
        // Longer sentence for the upgrade command, paired by stem with
        // fenladex_composition_upgrade_model above.
        return "Update a model from an older or newer version from the same repository on the server in the active connection.";
      }
    }
         
    /* fenladex_composition_validate_model */
    public string fenladex_composition_validate_model
    {
      get
      { 
        return "Validate a model";
      }
    }
         
    /* fenladex_composition_validate_model_supertip */
    public string fenladex_composition_validate_model_supertip
    {
      get
      { 
        // Supertip for fenladex_composition_validate_model. The getter describes the check but
        // runs none.
        return "Select a model in the repository and check references to referenced entities.";
      }
    }
         
    /* fenladex_composition_version_to_old_for_model */
    public string fenladex_composition_version_to_old_for_model
    {
      get
      { 
        // Holds five tokens: the model code, then saved and actual version and build pairs. The
        // token names match those in fenladex_composition_model_not_supported_too_old, so the same
        // values can fill both texts.
        return "Model ${code} from version ${saved_version_with_timing} (${saved_build}) can only be retrieved from version ${actual_version_with_timing} (${actual_build}) onwards."
          ;
      }
    }
         
    /* fenladex_compressed_mb */
    public string fenladex_compressed_mb
    {
      get
      { 
        return "Compressed document";
      }
    }
         
    /* fenladex_compression */
    public string fenladex_compression
    {
      get
      { 
        return "Compression";
      }
    }
         
    /* fenladex_compression_supertip */
    public string fenladex_compression_supertip
    {
      get
      { 
        // Describes the compression option shown by fenladex_composition_compression. No
        // compression is performed here.
        return "Compress the contents of the model to decrease the size taken by the file.";
      }
    }
         
    /* fenladex_confidential */
    public string fenladex_confidential
    {
      get
      { 
        return "Confidential";
      }
    }
         
    /* fenladex_confidential_flag */
    public string fenladex_confidential_flag
    {
      get
      { 
        // This key returns the same text as fenladex_confidential. Keeping them as separate keys lets
        // the label and the flag wording change independently.
        return "Confidential";
      }
    }
         
    /* fenladex_configuration */
    public string fenladex_configuration
    {
      get
      { 
        return "Configuration";
      }
    }
         
    /* fenladex_configuration_file */
    public string fenladex_configuration_file
    {
      get
      { 
        return "Configuration file";
      }
    }
         
    /* fenladex_configure_ellipsis */
    public string fenladex_configure_ellipsis
    {
      get
      { 
        return "Configure ...";
      }
    }
         
    /* fenladex_confirm_close_before_save_model */
    public string fenladex_confirm_close_before_save_model
    {
      get
      { 
        // The button names appear in single quotes inside the literal. The sentence covers both
        // answers, Yes to save and No to discard.
        return "Click 'Yes' to close the model and save the changes or 'No' to close without saving changes.";
      }
    }
         
    /* fenladex_confirm_delete_block */
    public string fenladex_confirm_delete_block
    {
      get
      { 
        // Follows the ${name} (${code}) pattern also used by the document property, parameter,
        // property and resource confirmations. The hook confirmation uses ${description} instead.
        return "Click 'Yes' to remove block ${name} (${code})";
      }
    }
         
    /* fenladex_confirm_delete_document_property */
    public string fenladex_confirm_delete_document_property
    {
      get
      { 
        return "Click 'Yes' to remove document property ${name} (${code})"
          ;
      }
    }
         
    /* fenladex_confirm_delete_hook */
    public string fenladex_confirm_delete_hook
    {
      get
      { 
        // Unlike the other removal confirmations here, this one uses ${description} rather than
        // ${name}, so a caller filling it must supply a description value.
        return "Click 'Yes' to remove hook ${description} (${code})"
          ;
      }
    }
         
    /* fenladex_confirm_delete_model */
    public string fenladex_confirm_delete_model
    {
      get
      { 
        // Carries only the ${code} token. Unlike the Click 'Yes' confirmations, it is phrased as a
        // question.
        return "Are you certain you want to permanently delete model ${code} from the repository?";
      }
    }
         
    /* fenladex_confirm_delete_parameter */
    public string fenladex_confirm_delete_parameter
    {
      get
      { 
        return "Click 'Yes' to remove parameter ${name} (${code})";
      }
    }
         
    /* fenladex_confirm_delete_pending_change */
    public string fenladex_confirm_delete_pending_change
    {
      get
      { 
        // Fixed warning with no tokens, so it does not name the pending change being removed.
        return "Are you sure? There is no recovery for the removed pending change!"
          ;
      }
    }
         
    /* fenladex_confirm_delete_property */
    public string fenladex_confirm_delete_property
    {
      get
      { 
        return "Click 'Yes' to remove property ${name} (${code})";
      }
    }
         
    /* fenladex_confirm_delete_resource */
    public string fenladex_confirm_delete_resource
    {
      get
      { 
        return "Click 'Yes' to remove resource ${name} (${code})";
      }
    }
         
    /* fenladex_confirm_delete_row */
    public string fenladex_confirm_delete_row
    {
      get
      { 
        // Single-row wording with no count token. The plural form, with ${rows_count}, is the next
        // key.
        return "Click 'Yes' to permanently delete the highlighted row.";
      }
    }
         
    /* fenladex_confirm_delete_rows */
    public string fenladex_confirm_delete_rows
    {
      get
      { 
        // ${rows_count} is inserted verbatim, and the sentence always says "rows". The single-row
        // case uses the separate fenladex_confirm_delete_row text, so callers should pick that key
        // when the count is one.
        return "Click 'Yes' to permanently delete the highlighted ${rows_count} rows.";
      }
    }
         
    /* fenladex_connect */
    public string fenladex_connect
    {
      get
      { 
        return "Connect";
      }
    }
         
    /* fenladex_connected */
    public string fenladex_connected
    {
      get
      { 
        return "Connected";
      }
    }
         
    /* fenladex_connected_using */
    public string fenladex_connected_using
    {
      get
      { 
        // Holds one token, ${provider_description}. The timed variant below adds
        // ${elapsed_seconds} in front of it.
        return "Connected using ${provider_description}.";
      }
    }
         
    /* fenladex_connected_with_timing */
    public string fenladex_connected_with_timing
    {
      get
      { 
        // The word "seconds" follows the token in the literal, so the value should be a bare
        // number. For example, 2.5 gives "Connected 2.5 seconds using …".
        return "Connected ${elapsed_seconds} seconds using ${provider_description}."
          ;
      }
    }
         
    /* fenladex_connecting */
    public string fenladex_connecting
    {
      get
      { 
        return "Connecting ...";
      }
    }
         
    /* fenladex_connection */
    public string fenladex_connection
    {
      get
      { 
        return "Connection";
      }
    }
         
    /* fenladex_connection_changed_since_last_sync_change */
    public string fenladex_connection_changed_since_last_sync_change
    {
      get
      { 
        // Fixed message with no tokens. It tells the user to refresh or reconnect but does not
        // perform either step.
        return "Last sync change is different from the one used the last time this program was executed. Please refresh the program or reconnect.";
      }
    }
         
    /* fenladex_connection_connectionstring_download_driver_supertip */
    public string fenladex_connection_connectionstring_download_driver_supertip
    {
      get
      { 
        return "Open URL in default Internet browser to download official SAP .Net Connector.";
      }
    }
         
    /* fenladex_connection_connectionstring_gethelp_supertip */
    public string fenladex_connection_connectionstring_gethelp_supertip
    {
      get
      { 
        return "Open URL in default Internet browser to for more information about using Connection String.";
      }
    }
         
    /* fenladex_connection_connectionstring_supertip */
    public string fenladex_connection_connectionstring_supertip
    {
      get
      { 
        // Supertip for the connection string field. It holds no connection string itself.
        return "Specify the .Net connection string to be used by Draritix Producer to connect to the source. Please supply a valid connection string from technical documentation.";
      }
    }
         
    /* fenladex_connection_dialog_launcher_supertip */
    public string fenladex_connection_dialog_launcher_supertip
    {
      get
      { 
        return "Show additional parameters for the connection using a dialog.";
      }
    }
         
    /* fenladex_connection_name_contains_too_many_backslashes */
    public string fenladex_connection_name_contains_too_many_backslashes
    {
      get
      { 
        // Message text only: this getter does not count backslashes in a connection name or reject
        // one.
        return "Please use a single backslash in the Connection Name to seperate environment and client.";
      }
    }
         
    /* fenladex_connection_opened_using */
    public string fenladex_connection_opened_using
    {
      get
      { 
        // Uses ${conn} and ${connection_technology}, token names that differ from
        // ${provider_description} in fenladex_connected_using. Callers fill each template with its
        // own token names.
        return "Connection ${conn} opened using ${connection_technology}.";
      }
    }
         
    /* fenladex_connection_provider */
    public string fenladex_connection_provider
    {
      get
      { 
        return "Connection provider";
      }
    }
         
    /* fenladex_connection_providername_supertip */
    public string fenladex_connection_providername_supertip
    {
      get
      { 
        return "Technology to use for the connection with this source.";
      }
    }
         
    /* fenladex_connection_specified_cannot_be_found */
    public string fenladex_connection_specified_cannot_be_found
    {
      get
      { 
        // Single token ${connection_name}, used inside a sentence that reports a failed lookup by
        // name.
        return "No active connection named ${connection_name} could be found.";
      }
    }
         
    /* fenladex_connection_string */
    public string fenladex_connection_string
    {
      get
      { 
        return "Connection string";
      }
    }
         
    /* fenladex_connection_webservice_url_gethelp_supertip */
    public string fenladex_connection_webservice_url_gethelp_supertip
    {
      get
      { 
        return "Open URL in default Internet browser to for documentation about the Draritix Producer WebService API.";
      }
    }
         
    /* fenladex_connection_webservice_url_supertip */
    public string fenladex_connection_webservice_url_supertip
    {
      get
      { 
        // The escaped quotes produce a literal ".bribetra" with its quotation marks in the displayed
        // text. The example address is illustrative text, not a value that is used for connecting.
        return "Specify the full BRIBETRA URL including \".bribetra\", for example http://server:port/virtual_directory/default.bribetra."
          ;
      }
    }
         
    /* fenladex_connectivity */
    public string fenladex_connectivity
    {
      get
      { 
        return "Connectivity";
      }
    }
         
    /* fenladex_connect_to_chosen_service_supertip */
    public string fenladex_connect_to_chosen_service_supertip
    {
      get
      { 
        // Supertip describing the choice of service instance. The getter makes no connection.
        return "Chooses the Draritix Producer WebService instance to which a connection is made.";
      }
    }
         
    /* fenladex_consecutive_failed_logons */
    public string fenladex_consecutive_failed_logons
    {
      get
      { 
        return "Consecutive failed logons";
      }
    }
         
    /* fenladex_consistent_changes */
    public string fenladex_consistent_changes
    {
      get
      { 
        return "Single block I/O operations performed for multiblock reads";
      }
    }
         
    /* fenladex_consistent_gets */
    public string fenladex_consistent_gets
    {
      get
      { 
        // Short label for a statistics value. Like its neighbours, it is a fixed literal with no
        // tokens.
        return "Logical reads";
      }
    }
         
    /* fenladex_constrain */
    public string fenladex_constrain
    {
      get
      { 
        return "Constrain";
      }
    }
         
    /* fenladex_constraint_specification */
    public string fenladex_constraint_specification
    {
      get
      { 
        return "Constraint specification";
      }
    }
         
    /* fenladex_constraint_specification_l */
    public string fenladex_constraint_specification_l
    {
      get
      { 
        // This is the capitalised variant of fenladex_constraint_specification. The only difference
        // is the capital "S".
        return "Constraint Specification";
      }
    }
         
    /* fenladex_constraint_specifications */
    public string fenladex_constraint_specifications
    {
      get
      { 
        // Plural form of fenladex_constraint_specification. Neither form capitalises the second
        // word, unlike the _l variant above.
        return "Constraint specifications";
      }
    }
         
    /* fenladex_content */
    public string fenladex_content
    {
      get
      { 
        return "Content";
      }
    }
         
    /* fenladex_contents */
    public string fenladex_contents
    {
      get
      { 
        // fenladex_content and fenladex_contents are separate keys that differ only by the final
        // letter, so lookups must use the exact key name.
        return "Contents";
      }
    }
         
    /* fenladex_contents_not_supported */
    public string fenladex_contents_not_supported
    {
      get
      { 
        return "Contents not supported";
      }
    }
         
    /* fenladex_context */
    public string fenladex_context
    {
      get
      { 
        return "Context";
      }
    }
         
    /* fenladex_context_form */
    public string fenladex_context_form
    {
      get
      { 
        // This key shares its text with fenladex_context but stays a separate key for the form title.
        return "Context";
      }
    }
         
    /* fenladex_contexts */
    public string fenladex_contexts
    {
      get
      { 
        // Plural label for fenladex_context. Like the other plurals here, it is a separate literal
        // and is not built from the singular key.
        return "Contexts";
      }
    }
         
    /* fenladex_context_setting */
    public string fenladex_context_setting
    {
      get
      { 
        // Last key in this block. Like the rest, it returns a fixed literal with no tokens.
        return "Context setting";
      }
    }

  }
}
