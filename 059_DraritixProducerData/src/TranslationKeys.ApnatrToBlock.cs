/*
 * Exposes a set of localisable text keys as read-only string properties on a partial class that
 * implements ITranslationKeys. Each property computes nothing itself: its getter passes one fixed
 * integer literal to Accessors.EmbeddedStringReader.ReadString and returns that call's result
 * unchanged. No field or state is kept in these members, and there is no required call order.
 * Every read of a property makes a fresh ReadString call. Going down the file, the literals rise
 * with every member in the order declared, from 18695 at the top to 28631 at the bottom.
 */
using Draritix.Data;
using ITranslationKeys = Draritix.Data.ITranslationKeys;

namespace Draritix.Producer.Data
{
  public partial class TranslationKeys : ITranslationKeys
  {
    /// <summary>
    /// The pattern below repeats for every member. The getter has no body beyond the call, so
    /// whatever ReadString returns, including null or an empty string, reaches the caller as is.
    /// Any exception it throws also propagates straight out of the property access, because nothing
    /// here catches or substitutes a value.
    /// </summary>
    public string fenladex_apnatr076_user_message { get { return Accessors.EmbeddedStringReader.ReadString(18695); } }
    /// <summary>
    /// Rule keys come in _documentation and _user_message pairs. From one pair to the next, both
    /// literals step by exactly 140, split as 71 inside the pair and 69 to the next pair's
    /// _documentation. For example, apnatr077 uses 18764 and 18835, and apnatr078 then uses 18904,
    /// which is 18835 plus 69.
    /// </summary>
    public string fenladex_apnatr077_documentation { get { return Accessors.EmbeddedStringReader.ReadString(18764); } }
    public string fenladex_apnatr077_user_message { get { return Accessors.EmbeddedStringReader.ReadString(18835); } }
    public string fenladex_apnatr078_documentation { get { return Accessors.EmbeddedStringReader.ReadString(18904); } }
    public string fenladex_apnatr078_user_message { get { return Accessors.EmbeddedStringReader.ReadString(18975); } }
    public string fenladex_apnatr079_documentation { get { return Accessors.EmbeddedStringReader.ReadString(19044); } }
    public string fenladex_apnatr079_user_message { get { return Accessors.EmbeddedStringReader.ReadString(19115); } }
    /// <summary>
    /// Worked check of the 140 step: apnatr079_documentation is 19044, and adding 140 gives 19184
    /// here for apnatr080. Adding another 140 gives 19324 for apnatr081, so a pair inserted in the
    /// middle would break this even spacing for everything after it.
    /// </summary>
    public string fenladex_apnatr080_documentation { get { return Accessors.EmbeddedStringReader.ReadString(19184); } }
    public string fenladex_apnatr080_user_message { get { return Accessors.EmbeddedStringReader.ReadString(19255); } }
    public string fenladex_apnatr081_documentation { get { return Accessors.EmbeddedStringReader.ReadString(19324); } }
    public string fenladex_apnatr081_user_message { get { return Accessors.EmbeddedStringReader.ReadString(19395); } }
    public string fenladex_apnatr082_documentation { get { return Accessors.EmbeddedStringReader.ReadString(19464); } }
    public string fenladex_apnatr082_user_message { get { return Accessors.EmbeddedStringReader.ReadString(19535); } }
    public string fenladex_apnatr083_documentation { get { return Accessors.EmbeddedStringReader.ReadString(19604); } }
    public string fenladex_apnatr083_user_message { get { return Accessors.EmbeddedStringReader.ReadString(19675); } }
    public string fenladex_apnatr084_documentation { get { return Accessors.EmbeddedStringReader.ReadString(19744); } }
    public string fenladex_apnatr084_user_message { get { return Accessors.EmbeddedStringReader.ReadString(19815); } }
    public string fenladex_apnatr085_documentation { get { return Accessors.EmbeddedStringReader.ReadString(19884); } }
    public string fenladex_apnatr085_user_message { get { return Accessors.EmbeddedStringReader.ReadString(19955); } }
    public string fenladex_apnatr086_documentation { get { return Accessors.EmbeddedStringReader.ReadString(20024); } }
    public string fenladex_apnatr086_user_message { get { return Accessors.EmbeddedStringReader.ReadString(20095); } }
    public string fenladex_apnatr087_documentation { get { return Accessors.EmbeddedStringReader.ReadString(20164); } }
    public string fenladex_apnatr087_user_message { get { return Accessors.EmbeddedStringReader.ReadString(20235); } }
    public string fenladex_apnatr088_documentation { get { return Accessors.EmbeddedStringReader.ReadString(20304); } }
    public string fenladex_apnatr088_user_message { get { return Accessors.EmbeddedStringReader.ReadString(20375); } }
    public string fenladex_apnatr089_documentation { get { return Accessors.EmbeddedStringReader.ReadString(20444); } }
    public string fenladex_apnatr089_user_message { get { return Accessors.EmbeddedStringReader.ReadString(20515); } }
    public string fenladex_apnatr090_documentation { get { return Accessors.EmbeddedStringReader.ReadString(20584); } }
    public string fenladex_apnatr090_user_message { get { return Accessors.EmbeddedStringReader.ReadString(20655); } }
    public string fenladex_apnatr091_documentation { get { return Accessors.EmbeddedStringReader.ReadString(20724); } }
    public string fenladex_apnatr091_user_message { get { return Accessors.EmbeddedStringReader.ReadString(20795); } }
    public string fenladex_apnatr092_documentation { get { return Accessors.EmbeddedStringReader.ReadString(20864); } }
    public string fenladex_apnatr092_user_message { get { return Accessors.EmbeddedStringReader.ReadString(20935); } }
    public string fenladex_apnatr093_documentation { get { return Accessors.EmbeddedStringReader.ReadString(21004); } }
    public string fenladex_apnatr093_user_message { get { return Accessors.EmbeddedStringReader.ReadString(21075); } }
    /// <summary>
    /// The rule numbering jumps from 093 to 223 here, but the literal does not.
    /// apnatr093_documentation is 21004 and this one is 21144, the usual 140 apart. The step
    /// follows the position in the list, not the number in the name, and the same holds for 247,
    /// 250 and 267.
    /// </summary>
    public string fenladex_apnatr223_documentation { get { return Accessors.EmbeddedStringReader.ReadString(21144); } }
    public string fenladex_apnatr223_user_message { get { return Accessors.EmbeddedStringReader.ReadString(21215); } }
    public string fenladex_apnatr247_documentation { get { return Accessors.EmbeddedStringReader.ReadString(21284); } }
    public string fenladex_apnatr247_user_message { get { return Accessors.EmbeddedStringReader.ReadString(21355); } }
    public string fenladex_apnatr250_documentation { get { return Accessors.EmbeddedStringReader.ReadString(21424); } }
    public string fenladex_apnatr250_user_message { get { return Accessors.EmbeddedStringReader.ReadString(21495); } }
    public string fenladex_apnatr267_documentation { get { return Accessors.EmbeddedStringReader.ReadString(21564); } }
    public string fenladex_apnatr267_user_message { get { return Accessors.EmbeddedStringReader.ReadString(21635); } }
    /// <summary>
    /// The run of pairs ends here. This literal, 21704, sits 69 above the last _user_message
    /// literal of 21635, the same distance the pairs keep. After this point, the gaps between
    /// neighbouring literals stop being regular.
    /// </summary>
    public string fenladex_apn_column { get { return Accessors.EmbeddedStringReader.ReadString(21704); } }
    public string fenladex_apn_columns { get { return Accessors.EmbeddedStringReader.ReadString(21749); } }
    public string fenladex_apn_id { get { return Accessors.EmbeddedStringReader.ReadString(21796); } }
    public string fenladex_apn_ids { get { return Accessors.EmbeddedStringReader.ReadString(21833); } }
    public string fenladex_application { get { return Accessors.EmbeddedStringReader.ReadString(21872); } }
    /// <summary>
    /// Plain keys are spaced unevenly. This one is 21919 and the next is 22028, 109 apart, while
    /// the two keys before it differ by 47 and the ones after by 57. A new plain key's literal
    /// therefore cannot be worked out from a fixed step the way the rule pairs' literals can.
    /// </summary>
    public string fenladex_application_cannot_have_column_type_object { get { return Accessors.EmbeddedStringReader.ReadString(21919); } }
    public string fenladex_application_code { get { return Accessors.EmbeddedStringReader.ReadString(22028); } }
    public string fenladex_application_details { get { return Accessors.EmbeddedStringReader.ReadString(22085); } }
    public string fenladex_application_has_no_business_object { get { return Accessors.EmbeddedStringReader.ReadString(22148); } }
    public string fenladex_application_has_no_index { get { return Accessors.EmbeddedStringReader.ReadString(22241); } }
    public string fenladex_application_language { get { return Accessors.EmbeddedStringReader.ReadString(22314); } }
    public string fenladex_application_language_details { get { return Accessors.EmbeddedStringReader.ReadString(22379); } }
    public string fenladex_application_language_list { get { return Accessors.EmbeddedStringReader.ReadString(22460); } }
    public string fenladex_application_languages { get { return Accessors.EmbeddedStringReader.ReadString(22535); } }
    public string fenladex_application_list { get { return Accessors.EmbeddedStringReader.ReadString(22602); } }
    /// <summary>
    /// The declared order is not plain ordinal name order: applications comes before
    /// application_server, although the underscore sorts before the letter s. The literals still
    /// rise with the declared order (22659 then 22708), so the sequence tracks where a member sits
    /// in the file.
    /// </summary>
    public string fenladex_applications { get { return Accessors.EmbeddedStringReader.ReadString(22659); } }
    public string fenladex_application_server { get { return Accessors.EmbeddedStringReader.ReadString(22708); } }
    public string fenladex_application_user { get { return Accessors.EmbeddedStringReader.ReadString(22769); } }
    public string fenladex_application_user_details { get { return Accessors.EmbeddedStringReader.ReadString(22826); } }
    public string fenladex_application_user_list { get { return Accessors.EmbeddedStringReader.ReadString(22899); } }
    public string fenladex_application_users { get { return Accessors.EmbeddedStringReader.ReadString(22966); } }
    /// <summary>
    /// Language names such as arabic, aragonese, armenian and assamese are not grouped together.
    /// They are spread among the other keys at their place in the sequence, and they use exactly
    /// the same getter as every other member.
    /// </summary>
    public string fenladex_arabic { get { return Accessors.EmbeddedStringReader.ReadString(23025); } }
    public string fenladex_aragonese { get { return Accessors.EmbeddedStringReader.ReadString(23062); } }
    public string fenladex_archive_document { get { return Accessors.EmbeddedStringReader.ReadString(23105); } }
    public string fenladex_archive_document_button { get { return Accessors.EmbeddedStringReader.ReadString(23162); } }
    public string fenladex_archive_documents { get { return Accessors.EmbeddedStringReader.ReadString(23233); } }
    public string fenladex_archive_document_supertip { get { return Accessors.EmbeddedStringReader.ReadString(23292); } }
    /// <summary>
    /// The fenladex_are key and the rule pairs that begin with "areatr" sit next to each other in name
    /// order. Only the argument tells them apart at runtime, so check the argument when moving
    /// these lines.
    /// </summary>
    public string fenladex_are { get { return Accessors.EmbeddedStringReader.ReadString(23367); } }
    public string fenladex_are_all { get { return Accessors.EmbeddedStringReader.ReadString(23398); } }
    /// <summary>
    /// The areatr pairs keep the same 71 and 69 spacing as the apnatr pairs. Their _documentation
    /// literals read 23437, 23577 and 23717 for 001 to 003, and 23857 for 034. Again, the jump from
    /// 003 to 034 in the numbering leaves the 140 step unchanged.
    /// </summary>
    public string fenladex_areatr001_documentation { get { return Accessors.EmbeddedStringReader.ReadString(23437); } }
    public string fenladex_areatr001_user_message { get { return Accessors.EmbeddedStringReader.ReadString(23508); } }
    public string fenladex_areatr002_documentation { get { return Accessors.EmbeddedStringReader.ReadString(23577); } }
    public string fenladex_areatr002_user_message { get { return Accessors.EmbeddedStringReader.ReadString(23648); } }
    public string fenladex_areatr003_documentation { get { return Accessors.EmbeddedStringReader.ReadString(23717); } }
    public string fenladex_areatr003_user_message { get { return Accessors.EmbeddedStringReader.ReadString(23788); } }
    public string fenladex_areatr034_documentation { get { return Accessors.EmbeddedStringReader.ReadString(23857); } }
    public string fenladex_areatr034_user_message { get { return Accessors.EmbeddedStringReader.ReadString(23928); } }
    public string fenladex_areatr035_documentation { get { return Accessors.EmbeddedStringReader.ReadString(23997); } }
    public string fenladex_areatr035_user_message { get { return Accessors.EmbeddedStringReader.ReadString(24068); } }
    public string fenladex_areatr043_documentation { get { return Accessors.EmbeddedStringReader.ReadString(24137); } }
    public string fenladex_areatr043_user_message { get { return Accessors.EmbeddedStringReader.ReadString(24208); } }
    public string fenladex_areatr094_documentation { get { return Accessors.EmbeddedStringReader.ReadString(24277); } }
    public string fenladex_areatr094_user_message { get { return Accessors.EmbeddedStringReader.ReadString(24348); } }
    public string fenladex_areatr095_documentation { get { return Accessors.EmbeddedStringReader.ReadString(24417); } }
    public string fenladex_areatr095_user_message { get { return Accessors.EmbeddedStringReader.ReadString(24488); } }
    public string fenladex_areatr221_documentation { get { return Accessors.EmbeddedStringReader.ReadString(24557); } }
    public string fenladex_areatr221_user_message { get { return Accessors.EmbeddedStringReader.ReadString(24628); } }
    public string fenladex_areatr226_documentation { get { return Accessors.EmbeddedStringReader.ReadString(24697); } }
    public string fenladex_areatr226_user_message { get { return Accessors.EmbeddedStringReader.ReadString(24768); } }
    /// <summary>
    /// This key comes after areatr226 even though are_does sorts before areatr by plain character
    /// order. Its literal, 24837, is again 69 above the last pair's _user_message literal of 24768,
    /// just as at fenladex_apn_column.
    /// </summary>
    public string fenladex_are_does_not_match_data { get { return Accessors.EmbeddedStringReader.ReadString(24837); } }
    /// <summary>
    /// This literal, 24908, and the next one, 25023, are 115 apart, which is the widest gap between
    /// neighbours in this file. Unequal gaps appear throughout the plain keys, and nothing in these
    /// getters reads or checks them.
    /// </summary>
    public string fenladex_are_you_sure_you_want_to_delete_selected_rows { get { return Accessors.EmbeddedStringReader.ReadString(24908); } }
    public string fenladex_armenian { get { return Accessors.EmbeddedStringReader.ReadString(25023); } }
    public string fenladex_ascending_sort { get { return Accessors.EmbeddedStringReader.ReadString(25064); } }
    public string fenladex_ask_support_by_email { get { return Accessors.EmbeddedStringReader.ReadString(25117); } }
    public string fenladex_assamese { get { return Accessors.EmbeddedStringReader.ReadString(25182); } }
    public string fenladex_assemblies { get { return Accessors.EmbeddedStringReader.ReadString(25223); } }
    public string fenladex_at_least { get { return Accessors.EmbeddedStringReader.ReadString(25268); } }
    /// <summary>
    /// fenladex_at_leat and fenladex_at_least are separate members with separate arguments. The interface
    /// requires both, so neither one can be dropped or merged into the other.
    /// </summary>
    public string fenladex_at_leat { get { return Accessors.EmbeddedStringReader.ReadString(25309); } }
    /// <summary>
    /// at_least, at_leat and at_most are three separate properties with their own literals (25268,
    /// 25309, 25348). Reading one never touches another's literal, so changing any one of these
    /// getters affects only that member.
    /// </summary>
    public string fenladex_at_most { get { return Accessors.EmbeddedStringReader.ReadString(25348); } }
    public string fenladex_attach_documents_flag { get { return Accessors.EmbeddedStringReader.ReadString(25387); } }
    public string fenladex_attribute_rule { get { return Accessors.EmbeddedStringReader.ReadString(25454); } }
    public string fenladex_attribute_rule_details { get { return Accessors.EmbeddedStringReader.ReadString(25507); } }
    public string fenladex_attribute_rule_list { get { return Accessors.EmbeddedStringReader.ReadString(25576); } }
    public string fenladex_attribute_rules { get { return Accessors.EmbeddedStringReader.ReadString(25639); } }
    public string fenladex_audit { get { return Accessors.EmbeddedStringReader.ReadString(25694); } }
    public string fenladex_audit_and_history_form { get { return Accessors.EmbeddedStringReader.ReadString(25729); } }
    public string fenladex_audit_form { get { return Accessors.EmbeddedStringReader.ReadString(25798); } }
    /// <summary>
    /// auditing_sid and audit_sid are distinct members with distinct literals (25843 and 25892),
    /// not two names for one value. As with applications, the one that sorts later by character
    /// order is declared first here, and the literals follow the declared order.
    /// </summary>
    public string fenladex_auditing_sid { get { return Accessors.EmbeddedStringReader.ReadString(25843); } }
    public string fenladex_audit_sid { get { return Accessors.EmbeddedStringReader.ReadString(25892); } }
    /// <summary>
    /// fenladex_aur is followed by a single rule pair, auratr225. As with the other rule pairs, the
    /// _user_message argument is 71 above the _documentation argument.
    /// </summary>
    public string fenladex_aur { get { return Accessors.EmbeddedStringReader.ReadString(25935); } }
    public string fenladex_auratr225_documentation { get { return Accessors.EmbeddedStringReader.ReadString(25966); } }
    public string fenladex_auratr225_user_message { get { return Accessors.EmbeddedStringReader.ReadString(26037); } }
    public string fenladex_authentication_mode { get { return Accessors.EmbeddedStringReader.ReadString(26106); } }
    public string fenladex_authentication_order { get { return Accessors.EmbeddedStringReader.ReadString(26169); } }
    public string fenladex_authentication_orders { get { return Accessors.EmbeddedStringReader.ReadString(26234); } }
    public string fenladex_author { get { return Accessors.EmbeddedStringReader.ReadString(26301); } }
    /// <summary>
    /// Here auto_complete, autocompleted_flag, autocompleted_flags and auto_connect interleave
    /// despite their differing underscores. The literals rise through them as declared: 26338,
    /// 26389, 26450, 26513.
    /// </summary>
    public string fenladex_auto_complete { get { return Accessors.EmbeddedStringReader.ReadString(26338); } }
    public string fenladex_autocompleted_flag { get { return Accessors.EmbeddedStringReader.ReadString(26389); } }
    public string fenladex_autocompleted_flags { get { return Accessors.EmbeddedStringReader.ReadString(26450); } }
    public string fenladex_auto_connect { get { return Accessors.EmbeddedStringReader.ReadString(26513); } }
    public string fenladex_auto_connect_supertip { get { return Accessors.EmbeddedStringReader.ReadString(26562); } }
    public string fenladex_automatic { get { return Accessors.EmbeddedStringReader.ReadString(26629); } }
    /// <summary>
    /// available_bandwidth and bandwidth are separate keys with their own literals, 26672 and
    /// 27105. A caller choosing between them gets whatever each literal makes ReadString return,
    /// with no fallback from one to the other.
    /// </summary>
    public string fenladex_available_bandwidth { get { return Accessors.EmbeddedStringReader.ReadString(26672); } }
    public string fenladex_avaric { get { return Accessors.EmbeddedStringReader.ReadString(26735); } }
    public string fenladex_avestan { get { return Accessors.EmbeddedStringReader.ReadString(26772); } }
    public string fenladex_aymara { get { return Accessors.EmbeddedStringReader.ReadString(26811); } }
    public string fenladex_azerbaijani { get { return Accessors.EmbeddedStringReader.ReadString(26848); } }
    /// <summary>
    /// The backing_up and backup keys are three independent getters with rising literals: 26895,
    /// 26954 and 27017.
    /// </summary>
    public string fenladex_backing_up_sheets { get { return Accessors.EmbeddedStringReader.ReadString(26895); } }
    public string fenladex_backing_up_workbook { get { return Accessors.EmbeddedStringReader.ReadString(26954); } }
    public string fenladex_backup_files { get { return Accessors.EmbeddedStringReader.ReadString(27017); } }
    public string fenladex_bambara { get { return Accessors.EmbeddedStringReader.ReadString(27066); } }
    public string fenladex_bandwidth { get { return Accessors.EmbeddedStringReader.ReadString(27105); } }
    public string fenladex_bashkir { get { return Accessors.EmbeddedStringReader.ReadString(27148); } }
    public string fenladex_basque { get { return Accessors.EmbeddedStringReader.ReadString(27187); } }
    public string fenladex_belarusian { get { return Accessors.EmbeddedStringReader.ReadString(27224); } }
    public string fenladex_bengali { get { return Accessors.EmbeddedStringReader.ReadString(27269); } }
    public string fenladex_bihari_languages { get { return Accessors.EmbeddedStringReader.ReadString(27308); } }
    public string fenladex_binary_code { get { return Accessors.EmbeddedStringReader.ReadString(27365); } }
    public string fenladex_binary_codes { get { return Accessors.EmbeddedStringReader.ReadString(27412); } }
    public string fenladex_bislama { get { return Accessors.EmbeddedStringReader.ReadString(27461); } }
    /// <summary>
    /// Fifteen blk_ keys ending in _tip run from here through upload_order, with literals from
    /// 27500 to 28480. They are ordinary members of the sequence, spaced unevenly like the other
    /// plain keys, with no pair structure and no extra handling in their getters.
    /// </summary>
    public string fenladex_blk_code_tip { get { return Accessors.EmbeddedStringReader.ReadString(27500); } }
    public string fenladex_blk_comment_tip { get { return Accessors.EmbeddedStringReader.ReadString(27549); } }
    public string fenladex_blk_download_order_tip { get { return Accessors.EmbeddedStringReader.ReadString(27604); } }
    public string fenladex_blk_label_plural_tip { get { return Accessors.EmbeddedStringReader.ReadString(27673); } }
    public string fenladex_blk_label_singular_tip { get { return Accessors.EmbeddedStringReader.ReadString(27738); } }
    public string fenladex_blk_layout_range_tip { get { return Accessors.EmbeddedStringReader.ReadString(27807); } }
    public string fenladex_blk_named_range_border_tip { get { return Accessors.EmbeddedStringReader.ReadString(27872); } }
    public string fenladex_blk_named_range_data_tip { get { return Accessors.EmbeddedStringReader.ReadString(27949); } }
    public string fenladex_blk_primary_key_tip { get { return Accessors.EmbeddedStringReader.ReadString(28022); } }
    /// <summary>
    /// This literal, 28085, and the next one, 28170, are 85 apart, while the step before was 63.
    /// This is one more spot where the plain keys' spacing is uneven.
    /// </summary>
    public string fenladex_blk_select_business_object_tip { get { return Accessors.EmbeddedStringReader.ReadString(28085); } }
    public string fenladex_blk_select_clause_tip { get { return Accessors.EmbeddedStringReader.ReadString(28170); } }
    public string fenladex_blk_select_filter_clause_tip { get { return Accessors.EmbeddedStringReader.ReadString(28237); } }
    public string fenladex_blk_select_ordering_clause_tip { get { return Accessors.EmbeddedStringReader.ReadString(28318); } }
    public string fenladex_blk_transaction_column_tip { get { return Accessors.EmbeddedStringReader.ReadString(28403); } }
    public string fenladex_blk_upload_order_tip { get { return Accessors.EmbeddedStringReader.ReadString(28480); } }
    /// <summary>
    /// fenladex_block and the keys that follow it use the same getter pattern with no extra logic.
    /// Anything about a missing or out-of-range argument is decided inside ReadString, not here.
    /// </summary>
    public string fenladex_block { get { return Accessors.EmbeddedStringReader.ReadString(28545); } }
    public string fenladex_block_changes { get { return Accessors.EmbeddedStringReader.ReadString(28580); } }
    /// <summary>
    /// This is the last member here, and 28631 is the highest literal in the file. The rising
    /// sequence ends with it, and the getter behaves exactly like every member above.
    /// </summary>
    public string fenladex_block_gets { get { return Accessors.EmbeddedStringReader.ReadString(28631); } }
  }
}
