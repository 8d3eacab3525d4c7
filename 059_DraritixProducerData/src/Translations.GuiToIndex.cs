/*
 * Maps each read-only string property of the partial Translations class to a text through two
 * calls in its getter: EmbeddedStringReader.ReadString turns the property's own integer into a key
 * string, and GetTranslation, inherited from TranslationsBase, turns that key into the value
 * returned. No field, constructor or setter is declared here, so the properties hold no state of
 * their own and may be read in any order. Assigning to any of them does not compile. Being
 * partial, these members merge with the rest of Translations into one type, so no name used here
 * may be declared again elsewhere in the class.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Each property reads its lookup key through EmbeddedStringReader by a fixed number and passes
  /// it to GetTranslation from TranslationsBase. The property name is what callers bind to, and the
  /// number is what selects the text. Renaming a property leaves the text unchanged, but changing a
  /// number points the property at a different text.
  /// </summary>
  public partial class Translations: TranslationsBase
  {
    /// <summary>
    /// Nothing is stored on this class. Every read of a property runs both the reader and the
    /// translation lookup again, so the result follows whatever language the base lookup uses at
    /// the moment of the call.
    /// </summary>
    public string fenladex_gui_column
    {
      // Nesting fixes the order inside the getter: ReadString(200570) must finish before
      // GetTranslation runs, because its result is the argument. GetTranslation receives only the
      // key string, never the integer. Nothing catches exceptions here, so a failure in either
      // call reaches whoever read fenladex_gui_column.
      get
      {
        // The numbers grow from one property to the next in the order the properties are declared,
        // and no two properties share one. When adding or moving a property, copy the number
        // exactly and do not renumber the neighbours.
        return GetTranslation(EmbeddedStringReader.ReadString(200570));  
      }
    }
    /// <summary>
    /// The plural is not built from the singular: fenladex_gui_column reads 200570 and
    /// fenladex_gui_columns reads 200615, two separate keys. Changing the singular's number leaves
    /// the plural as it was, so a wording change made for one has to be made for the other through
    /// its own entry.
    /// </summary>
    public string fenladex_gui_columns
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200615));  
      }
    }
    /// <summary>
    /// fenladex_gui_context (200662) and fenladex_gui_contexts (200709) have the same singular and
    /// plural split as the column pair. Each getter is self-contained and shares nothing with its
    /// neighbour except the two calls.
    /// </summary>
    public string fenladex_gui_context
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200662));  
      }
    }
    public string fenladex_gui_contexts
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200709));  
      }
    }
    /// <summary>
    /// The external and internal address labels differ only in their numbers, 200758 here and
    /// 200829 in the next property. If the two numbers were swapped, both properties would still
    /// compile and return text, but each would show the other's text, and nothing would signal the
    /// swap.
    /// </summary>
    public string fenladex_gui_ip_address_external
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200758));  
      }
    }
    public string fenladex_gui_ip_address_internal
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200829));  
      }
    }
    /// <summary>
    /// fenladex_gui_machine reads 200900 and fenladex_gui_machines reads 200947. Neither getter
    /// takes an argument, so the caller has to choose between the two forms.
    /// </summary>
    public string fenladex_gui_machine
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200900));  
      }
    }
    public string fenladex_gui_machines
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200947));  
      }
    }
    public string fenladex_gui_module
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(200996));  
      }
    }
    public string fenladex_gui_modules
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201041));  
      }
    }
    /// <summary>
    /// fenladex_gui_os_user (201088) and fenladex_gui_os_users (201135) end the run of gui entries
    /// that began with fenladex_gui_column. After them, the declared names no longer share the gui
    /// part.
    /// </summary>
    public string fenladex_gui_os_user
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201088));  
      }
    }
    public string fenladex_gui_os_users
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201135));  
      }
    }
    /// <summary>
    /// fenladex_gujarati reads 201184 and goes through GetTranslation like every other property.
    /// Even a short name returns whatever the lookup gives for its key, not a fixed string.
    /// </summary>
    public string fenladex_gujarati
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201184));  
      }
    }
    public string fenladex_haitian
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201225));  
      }
    }
    /// <summary>
    /// Three neighbouring properties share the stem hard_coded_definition but read three separate
    /// numbers: 201264 for the plain name, 201331 for _l and 201402 for the plural. The getters
    /// treat them alike, and none is derived from another at run time.
    /// </summary>
    public string fenladex_hard_coded_definition
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201264));  
      }
    }
    public string fenladex_hard_coded_definition_l
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201331));  
      }
    }
    public string fenladex_hard_coded_definitions
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201402));  
      }
    }
    /// <summary>
    /// The suffix here is part of the name only. This getter passes nothing in, so any placeholder
    /// in the returned text must be filled by the caller.
    /// </summary>
    public string fenladex_hard_coded_definition_1par
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201471));  
      }
    }
    /// <summary>
    /// The names with an underscore before the number and those without one, such as this one and
    /// fenladex_hard_coded_definition10, are separate properties. Each reads its own number, so
    /// merging them would drop one of the two texts.
    /// </summary>
    public string fenladex_hard_coded_definition_10
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201548));  
      }
    }
    public string fenladex_hard_coded_definition10
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201621));  
      }
    }
    public string fenladex_hard_coded_definition_11
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201692));  
      }
    }
    public string fenladex_hard_coded_definition11
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201765));  
      }
    }
    public string fenladex_hard_coded_definition_12
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201836));  
      }
    }
    public string fenladex_hard_coded_definition12
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201909));  
      }
    }
    public string fenladex_hard_coded_definition_13
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(201980));  
      }
    }
    public string fenladex_hard_coded_definition13
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202053));  
      }
    }
    public string fenladex_hard_coded_definition_14
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202124));  
      }
    }
    public string fenladex_hard_coded_definition14
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202197));  
      }
    }
    public string fenladex_hard_coded_definition_15
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202268));  
      }
    }
    public string fenladex_hard_coded_definition15
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202341));  
      }
    }
    public string fenladex_hard_coded_definition_16
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202412));  
      }
    }
    public string fenladex_hard_coded_definition16
    {
      get
      {
        // fenladex_hard_coded_definition16 at 202485 is the last of the two-digit group. The next
        // number, 202556, belongs to fenladex_hard_coded_definition_2, so the jump from suffix 16
        // back to suffix 2 changes only the name, not the rising sequence of numbers.
        return GetTranslation(EmbeddedStringReader.ReadString(202485));  
      }
    }
    /// <summary>
    /// The numbered variants are not declared in numeric order: _10 to _16 come before _2 to _9.
    /// Their reader numbers follow this declared order, so a new variant must be numbered by its
    /// position here, not by its suffix.
    /// </summary>
    public string fenladex_hard_coded_definition_2
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202556));  
      }
    }
    public string fenladex_hard_coded_definition2
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202627));  
      }
    }
    public string fenladex_hard_coded_definition_3
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202696));  
      }
    }
    public string fenladex_hard_coded_definition3
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202767));  
      }
    }
    public string fenladex_hard_coded_definition_4
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202836));  
      }
    }
    public string fenladex_hard_coded_definition4
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202907));  
      }
    }
    public string fenladex_hard_coded_definition_5
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(202976));  
      }
    }
    public string fenladex_hard_coded_definition5
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203047));  
      }
    }
    public string fenladex_hard_coded_definition_6
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203116));  
      }
    }
    public string fenladex_hard_coded_definition6
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203187));  
      }
    }
    public string fenladex_hard_coded_definition_7
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203256));  
      }
    }
    public string fenladex_hard_coded_definition7
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203327));  
      }
    }
    public string fenladex_hard_coded_definition_8
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203396));  
      }
    }
    public string fenladex_hard_coded_definition8
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203467));  
      }
    }
    public string fenladex_hard_coded_definition_9
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203536));  
      }
    }
    public string fenladex_hard_coded_definition9
    {
      get
      {
        // fenladex_hard_coded_definition9 at 203607 ends the numbered variants. Suffixes 2 to 16
        // in both spellings give fifteen pairs, thirty properties in all, each with its own getter
        // and number, apart from fenladex_hard_coded_definition_1par.
        return GetTranslation(EmbeddedStringReader.ReadString(203607));  
      }
    }
    /// <summary>
    /// fenladex_hard_coded_flag (203676) and fenladex_hard_coded_flags (203731) are separate from
    /// the definition entries above. Sharing the hard_coded stem gives them no link in code.
    /// </summary>
    public string fenladex_hard_coded_flag
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203676));  
      }
    }
    public string fenladex_hard_coded_flags
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203731));  
      }
    }
    public string fenladex_hausa
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203788));  
      }
    }
    /// <summary>
    /// The four header entries, change, search_for, searchresults and
    /// total_usage_by_user_in_period, read 203823, 203874, 203933 and 203998 in that order.
    /// search_for and searchresults are spelled differently apart from the underscore, so a caller
    /// naming them must match each spelling exactly.
    /// </summary>
    public string fenladex_header_change
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203823));  
      }
    }
    public string fenladex_header_search_for
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203874));  
      }
    }
    public string fenladex_header_searchresults
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203933));  
      }
    }
    public string fenladex_header_total_usage_by_user_in_period
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(203998));  
      }
    }
    public string fenladex_headlines
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204095));  
      }
    }
    public string fenladex_hebrew
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204138));  
      }
    }
    /// <summary>
    /// fenladex_help (204175), fenladex_help_supertip (204263) and fenladex_help_tip (204314) are
    /// three separate keys. Neither tip text is composed from the plain help text or from the
    /// other.
    /// </summary>
    public string fenladex_help
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204175));  
      }
    }
    /// <summary>
    /// The declared order is not ordinal character order. fenladex_helpdesk_number (204208) comes
    /// before fenladex_help_supertip (204263), although the underscore sorts before the letter d in
    /// an ordinal comparison. An ordinal sort of these members would move each property together
    /// with its number, so the texts would stay correct, but the numbers would no longer rise down
    /// the class.
    /// </summary>
    public string fenladex_helpdesk_number
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204208));  
      }
    }
    public string fenladex_help_supertip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204263));  
      }
    }
    public string fenladex_help_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204314));  
      }
    }
    public string fenladex_herero
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204355));  
      }
    }
    public string fenladex_hidden
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204392));  
      }
    }
    public string fenladex_hide_details
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204429));  
      }
    }
    public string fenladex_hindi
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204478));  
      }
    }
    public string fenladex_hint_legendary
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204513));  
      }
    }
    public string fenladex_hiri_motu
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204566));  
      }
    }
    public string fenladex_history
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204609));  
      }
    }
    public string fenladex_history_form
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204648));  
      }
    }
    /// <summary>
    /// Eight hok tip properties, active_flag through location_url, read rising numbers from 204697
    /// to 205106. Nothing groups them at run time, so a caller that shows them together must name
    /// each one.
    /// </summary>
    public string fenladex_hok_active_flag_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204697));  
      }
    }
    public string fenladex_hok_code_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204760));  
      }
    }
    public string fenladex_hok_comment_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204809));  
      }
    }
    public string fenladex_hok_definition_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204864));  
      }
    }
    public string fenladex_hok_description_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204925));  
      }
    }
    public string fenladex_hok_language_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(204988));  
      }
    }
    public string fenladex_hok_load_order_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205045));  
      }
    }
    public string fenladex_hok_location_url_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205106));  
      }
    }
    public string fenladex_home_tab
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205171));  
      }
    }
    /// <summary>
    /// fenladex_hook (205212) and fenladex_hooks (205245) form another singular and plural pair
    /// with no shared logic. The hok tip entries above are separate keys, not variants of these.
    /// </summary>
    public string fenladex_hook
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205212));  
      }
    }
    public string fenladex_hooks
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205245));  
      }
    }
    public string fenladex_html
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205280));  
      }
    }
    /// <summary>
    /// fenladex_html_with_file_pattern reads 205313 and has no link in code to fenladex_html at
    /// 205280. This getter neither receives nor inserts any file pattern.
    /// </summary>
    public string fenladex_html_with_file_pattern
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205313));  
      }
    }
    public string fenladex_hungarian
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205382));  
      }
    }
    /// <summary>
    /// fenladex_ian and fenladex_ian_all are distinct keys with distinct numbers, and the same holds for
    /// the icn and idx pairs below. The shorter name does not fall back to the _all text or the
    /// other way round.
    /// </summary>
    public string fenladex_ian
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205425));  
      }
    }
    public string fenladex_ian_all
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205456));  
      }
    }
    /// <summary>
    /// The five ibm_db2_udb entries read 205495, 205542, 205635, 205718 and 205805. These are, in
    /// order, the plain name, the connection name prefix, the connection sample, the driver
    /// download URL and the help URL. Each entry is independent, so any combining of these texts
    /// happens in the caller, not here.
    /// </summary>
    public string fenladex_ibm_db2_udb
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205495));  
      }
    }
    /// <summary>
    /// This property, like the other prefix, sample and URL entries, still goes through
    /// GetTranslation. The value returned may therefore differ by language, and callers should not
    /// compare it against a fixed literal.
    /// </summary>
    public string fenladex_ibm_db2_udb_connection_name_prefix
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205542));  
      }
    }
    public string fenladex_ibm_db2_udb_connection_sample
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205635));  
      }
    }
    public string fenladex_ibm_db2_udb_download_driver_url
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205718));  
      }
    }
    public string fenladex_ibm_db2_udb_help_url
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205805));  
      }
    }
    /// <summary>
    /// Message and documentation texts go through the same call as short labels. Whatever the base
    /// lookup returns when a translation is absent is passed straight to the caller without any
    /// check here.
    /// </summary>
    public string fenladex_ic_cannot_publish_to_same_location
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205870));  
      }
    }
    public string fenladex_icelandic
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(205963));  
      }
    }
    public string fenladex_icn
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206006));  
      }
    }
    public string fenladex_icn_all
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206037));  
      }
    }
    /// <summary>
    /// The documentation and user_message entries come in pairs per code, each with its own number.
    /// Keep both members of a pair when adding or removing one, since callers may read them
    /// together.
    /// </summary>
    public string fenladex_icnatr235_documentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206076));  
      }
    }
    /// <summary>
    /// fenladex_icnatr235_user_message reads 206147, and its documentation partner reads 206076.
    /// Only the name and the adjacent declaration bind the pair; no code here checks that both
    /// exist.
    /// </summary>
    public string fenladex_icnatr235_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206147));  
      }
    }
    public string fenladex_icon_url
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206216));  
      }
    }
    public string fenladex_icon_urls
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206257));  
      }
    }
    /// <summary>
    /// fenladex_ic_repository_expected (206300) follows fenladex_icon_urls (206257). This is
    /// another place where the declared order differs from ordinal order, since the underscore in
    /// ic_ sorts before the o in icon.
    /// </summary>
    public string fenladex_ic_repository_expected
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206300));  
      }
    }
    /// <summary>
    /// fenladex_id reads 206369 and fenladex_ids reads 206541, with three other id-like names
    /// between them. Because members of one class must have distinct names, renaming fenladex_id to
    /// fenladex_ids would collide with the existing property and fail to compile.
    /// </summary>
    public string fenladex_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206369));  
      }
    }
    public string fenladex_id_can_not_be_changed
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206398));  
      }
    }
    public string fenladex_identifier
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206465));  
      }
    }
    public string fenladex_ido
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206510));  
      }
    }
    public string fenladex_ids
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206541));  
      }
    }
    public string fenladex_idx
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206572));  
      }
    }
    public string fenladex_idx_all
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206603));  
      }
    }
    /// <summary>
    /// Four idxatr codes, 044, 054, 055 and 234, each have a documentation entry followed by a
    /// user_message entry, giving eight getters from 206642 to 207133. In every pair the
    /// documentation number is the lower one, for example 206642 and 206713 for code 044.
    /// </summary>
    public string fenladex_idxatr044_documentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206642));  
      }
    }
    public string fenladex_idxatr044_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206713));  
      }
    }
    public string fenladex_idxatr054_documentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206782));  
      }
    }
    public string fenladex_idxatr054_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206853));  
      }
    }
    public string fenladex_idxatr055_documentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206922));  
      }
    }
    public string fenladex_idxatr055_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(206993));  
      }
    }
    public string fenladex_idxatr234_documentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207062));  
      }
    }
    public string fenladex_idxatr234_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207133));  
      }
    }
    /// <summary>
    /// fenladex_idx_id at 207202 comes after all the idxatr entries, not next to fenladex_idx_all.
    /// It is a separate key with no tie to fenladex_idx or fenladex_id.
    /// </summary>
    public string fenladex_idx_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207202));  
      }
    }
    /// <summary>
    /// This getter compares nothing. It only returns the text for the key read at 207239, and any
    /// check that leads to showing that text is not made here.
    /// </summary>
    public string fenladex_iea_model_version_to_high
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207239));  
      }
    }
    public string fenladex_igbo
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207314));  
      }
    }
    public string fenladex_image
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207347));  
      }
    }
    public string fenladex_images
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207382));  
      }
    }
    /// <summary>
    /// Eight implementation properties read numbers from 207419 to 207858. fenladex_implementations
    /// (207803) is declared after fenladex_implementation_orders (207736), so the plural of the
    /// plain word does not sit next to it the way column and columns do.
    /// </summary>
    public string fenladex_implementation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207419));  
      }
    }
    public string fenladex_implementation_keywords
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207472));  
      }
    }
    public string fenladex_implementation_name
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207543));  
      }
    }
    public string fenladex_implementation_names
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207606));  
      }
    }
    public string fenladex_implementation_order
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207671));  
      }
    }
    public string fenladex_implementation_orders
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207736));  
      }
    }
    public string fenladex_implementations
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207803));  
      }
    }
    public string fenladex_implementation_xls_rpt
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207858));  
      }
    }
    public string fenladex_import_document
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207927));  
      }
    }
    public string fenladex_import_model
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(207982));  
      }
    }
    /// <summary>
    /// fenladex_in (208031) is one of the shortest names here, like fenladex_id. It has no link to
    /// fenladex_include or fenladex_index, which read their own numbers, 208060 and 208958.
    /// </summary>
    public string fenladex_in
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208031));  
      }
    }
    public string fenladex_include
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208060));  
      }
    }
    /// <summary>
    /// Ten include getters run from fenladex_include_calc_value_flag (208099) to
    /// fenladex_include_sql_statement (208714). Names ending in flag still return text, not a
    /// boolean, because every property here is typed string.
    /// </summary>
    public string fenladex_include_calc_value_flag
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208099));  
      }
    }
    public string fenladex_include_calc_value_prefix
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208170));  
      }
    }
    public string fenladex_include_column_flag
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208245));  
      }
    }
    public string fenladex_include_column_headers
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208308));  
      }
    }
    public string fenladex_include_feedback_information
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208377));  
      }
    }
    public string fenladex_include_in_glossary
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208458));  
      }
    }
    public string fenladex_include_in_resource
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208521));  
      }
    }
    public string fenladex_include_nk_column_flag
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208584));  
      }
    }
    public string fenladex_include_nk_columns
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208653));  
      }
    }
    public string fenladex_include_sql_statement
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208714));  
      }
    }
    /// <summary>
    /// The three increment entries for x, y and z differ only in the axis letter and in their
    /// numbers. A copied getter that keeps its neighbour's number would silently show the wrong
    /// axis text.
    /// </summary>
    public string fenladex_increment_along_x
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208781));  
      }
    }
    public string fenladex_increment_along_y
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208840));  
      }
    }
    public string fenladex_increment_along_z
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208899));  
      }
    }
    /// <summary>
    /// fenladex_index starts the last group. fenladex_index_column, _details, _list and
    /// fenladex_index_columns follow, reading 208993, 209042, 209107 and 209166. The plural
    /// fenladex_index_columns again comes after the longer column names, not right after the
    /// singular.
    /// </summary>
    public string fenladex_index
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208958));  
      }
    }
    public string fenladex_index_column
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(208993));  
      }
    }
    public string fenladex_index_column_details
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(209042));  
      }
    }
    public string fenladex_index_column_list
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(209107));  
      }
    }
    public string fenladex_index_columns
    {
      // fenladex_index_columns is the last property declared here, and 209166 is the highest
      // number read. A property added after it keeps the numbers rising only if it uses a higher
      // number.
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(209166));  
      }
    }
  }
}
