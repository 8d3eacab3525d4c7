/*
 * Exposes a run of read-only string properties on TranslationKeys, each returning whatever
 * Accessors.EmbeddedStringReader.ReadString yields for one fixed integer position written into its
 * getter. No property has a backing field or shares state with another, so every read makes a
 * fresh ReadString call and no call order is needed. What ties the entries together is the numeric
 * sequence of their positions: going down the listing, each position is larger than the one above
 * it. The gaps between neighbours vary from entry to entry, so a position cannot be worked out by
 * counting properties.
 */
namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        /// <summary>
        /// Reads position 252770 and, with no field behind the getter, calls ReadString again on
        /// every access instead of reusing an earlier result. The next key, GSY_NK, starts 77
        /// higher at 252847.
        /// </summary>
        public string FENLADEX_ORA_02292_FENLADEX_GSY_LGE_FK { get { return Accessors.EmbeddedStringReader.ReadString(252770); } }
        /// <summary>
        /// The same spacing holds here. FENLADEX_ORA_02292_FENLADEX_GSY_NK has 28 characters, so 2 × 28 +
        /// 13 = 69, which takes 252847 to 252916. Moving a property out of sequence or renaming it
        /// breaks this spacing for the entries around it.
        /// </summary>
        public string FENLADEX_ORA_02292_FENLADEX_GSY_NK { get { return Accessors.EmbeddedStringReader.ReadString(252847); } }
        /// <summary>
        /// GSY_UK_ORIG comes 69 after GSY_NK and is followed by a gap of 79 to GTM_GSY_FK at
        /// 252995. The three GSY keys therefore have gaps of 77, 69 and 79, so neighbouring
        /// positions do not differ by a fixed step.
        /// </summary>
        public string FENLADEX_ORA_02292_FENLADEX_GSY_UK_ORIG { get { return Accessors.EmbeddedStringReader.ReadString(252916); } }
        public string FENLADEX_ORA_02292_FENLADEX_GTM_GSY_FK { get { return Accessors.EmbeddedStringReader.ReadString(252995); } }
        public string FENLADEX_ORA_02292_FENLADEX_GTM_NK { get { return Accessors.EmbeddedStringReader.ReadString(253072); } }
        public string FENLADEX_ORA_02292_FENLADEX_GTM_UK_ORIG { get { return Accessors.EmbeddedStringReader.ReadString(253141); } }
        /// <summary>
        /// In this run, each key named FENLADEX_ORA_02292_FENLADEX_ followed by three letters, an
        /// underscore, three letters and _FK is followed 77 later by the next key, for example
        /// 253220, 253297, 253374. Adding 77 checks the position after such an entry.
        /// </summary>
        public string FENLADEX_ORA_02292_FENLADEX_ICN_IDX_FK { get { return Accessors.EmbeddedStringReader.ReadString(253220); } }
        public string FENLADEX_ORA_02292_FENLADEX_ICN_TCN_FK { get { return Accessors.EmbeddedStringReader.ReadString(253297); } }
        public string FENLADEX_ORA_02292_FENLADEX_IDX_TBE_FK { get { return Accessors.EmbeddedStringReader.ReadString(253374); } }
        public string FENLADEX_ORA_02292_FENLADEX_MDE_APN_FK { get { return Accessors.EmbeddedStringReader.ReadString(253451); } }
        public string FENLADEX_ORA_02292_FENLADEX_MDE_MLE_FK { get { return Accessors.EmbeddedStringReader.ReadString(253528); } }
        public string FENLADEX_ORA_02292_FENLADEX_MPR_MDE_FK { get { return Accessors.EmbeddedStringReader.ReadString(253605); } }
        public string FENLADEX_ORA_02292_FENLADEX_MVE_MDE_FK { get { return Accessors.EmbeddedStringReader.ReadString(253682); } }
        public string FENLADEX_ORA_02292_FENLADEX_MVE_VIW_FK { get { return Accessors.EmbeddedStringReader.ReadString(253759); } }
        /// <summary>
        /// FK_FROM and FK_TO break the 77 step: FK_FROM runs 87 to 253923 and FK_TO runs 83 to
        /// 254006. After them the 77 step picks up again from RFN_FTN_FK.
        /// </summary>
        public string FENLADEX_ORA_02292_FENLADEX_RCT_TCN_FK_FROM { get { return Accessors.EmbeddedStringReader.ReadString(253836); } }
        public string FENLADEX_ORA_02292_FENLADEX_RCT_TCN_FK_TO { get { return Accessors.EmbeddedStringReader.ReadString(253923); } }
        public string FENLADEX_ORA_02292_FENLADEX_RFN_FTN_FK { get { return Accessors.EmbeddedStringReader.ReadString(254006); } }
        public string FENLADEX_ORA_02292_FENLADEX_RFN_RLE_FK { get { return Accessors.EmbeddedStringReader.ReadString(254083); } }
        public string FENLADEX_ORA_02292_FENLADEX_SPE_APN_FK { get { return Accessors.EmbeddedStringReader.ReadString(254160); } }
        public string FENLADEX_ORA_02292_FENLADEX_STG_LGE_FK { get { return Accessors.EmbeddedStringReader.ReadString(254237); } }
        public string FENLADEX_ORA_02292_FENLADEX_TBE_APN_FK { get { return Accessors.EmbeddedStringReader.ReadString(254314); } }
        public string FENLADEX_ORA_02292_FENLADEX_TCN_IDX_FK { get { return Accessors.EmbeddedStringReader.ReadString(254391); } }
        public string FENLADEX_ORA_02292_FENLADEX_TCN_TBE_FK { get { return Accessors.EmbeddedStringReader.ReadString(254468); } }
        public string FENLADEX_ORA_02292_FENLADEX_TLN_ALE_FK { get { return Accessors.EmbeddedStringReader.ReadString(254545); } }
        public string FENLADEX_ORA_02292_FENLADEX_TLN_APN_FK { get { return Accessors.EmbeddedStringReader.ReadString(254622); } }
        public string FENLADEX_ORA_02292_FENLADEX_TLN_LGE_FK { get { return Accessors.EmbeddedStringReader.ReadString(254699); } }
        public string FENLADEX_ORA_02292_FENLADEX_URE_RLE_FK { get { return Accessors.EmbeddedStringReader.ReadString(254776); } }
        public string FENLADEX_ORA_02292_FENLADEX_URE_USR_FK { get { return Accessors.EmbeddedStringReader.ReadString(254853); } }
        public string FENLADEX_ORA_02292_FENLADEX_VCN_VIW_FK { get { return Accessors.EmbeddedStringReader.ReadString(254930); } }
        public string FENLADEX_ORA_02292_FENLADEX_VET_TBE_FK { get { return Accessors.EmbeddedStringReader.ReadString(255007); } }
        public string FENLADEX_ORA_02292_FENLADEX_VET_VIW_FK { get { return Accessors.EmbeddedStringReader.ReadString(255084); } }
        public string FENLADEX_ORA_02292_FENLADEX_VIW_APN_FK { get { return Accessors.EmbeddedStringReader.ReadString(255161); } }
        /// <summary>
        /// The two LFS keys each have a gap of 81 (255238 → 255319 → 255400). They share the
        /// ORA_02292 prefix and _FK ending with the entries above but do not share their 77 step.
        /// </summary>
        public string FENLADEX_ORA_02292_LFS_CIG_GBR_AMR_FK { get { return Accessors.EmbeddedStringReader.ReadString(255238); } }
        public string FENLADEX_ORA_02292_LFS_MIM_MNU_SUB_FK { get { return Accessors.EmbeddedStringReader.ReadString(255319); } }
        /// <summary>
        /// TEMPLATE and TEMPLATE2 have the shortest names of the ORA_02292 group and the narrowest
        /// gaps, 61 and 63, closing the uppercase run at 255524, where the lowercase keys begin.
        /// </summary>
        public string FENLADEX_ORA_02292_TEMPLATE { get { return Accessors.EmbeddedStringReader.ReadString(255400); } }
        public string FENLADEX_ORA_02292_TEMPLATE2 { get { return Accessors.EmbeddedStringReader.ReadString(255461); } }
        /// <summary>
        /// The lowercase keys continue the same ascending sequence without a jump. This one at
        /// 255524 is 63 after TEMPLATE2, and its own gap to fenladex_order_by_clause is 89.
        /// </summary>
        public string fenladex_ora28106_during_setting_variable { get { return Accessors.EmbeddedStringReader.ReadString(255524); } }
        /// <summary>
        /// The order keys step by 55, 57 and 49 (255613 → 255668 → 255725 → 255774). A plural such
        /// as clauses still gets its own position right after the singular rather than sharing it.
        /// </summary>
        public string fenladex_order_by_clause { get { return Accessors.EmbeddedStringReader.ReadString(255613); } }
        public string fenladex_order_by_clauses { get { return Accessors.EmbeddedStringReader.ReadString(255668); } }
        public string fenladex_order_clause { get { return Accessors.EmbeddedStringReader.ReadString(255725); } }
        public string fenladex_orientation_and_size { get { return Accessors.EmbeddedStringReader.ReadString(255774); } }
        /// <summary>
        /// origin, original_system_reference, orig_system_group and orig_system_reference appear in
        /// this order, which is not the ordinal order of their names, where the underscore after
        /// orig sorts before the letter i. Their positions 255839, 255876, 255951 and 256010 still
        /// ascend, so the listing tracks positions, not name order.
        /// </summary>
        public string fenladex_origin { get { return Accessors.EmbeddedStringReader.ReadString(255839); } }
        public string fenladex_original_system_reference { get { return Accessors.EmbeddedStringReader.ReadString(255876); } }
        public string fenladex_orig_system_group { get { return Accessors.EmbeddedStringReader.ReadString(255951); } }
        public string fenladex_orig_system_reference { get { return Accessors.EmbeddedStringReader.ReadString(256010); } }
        /// <summary>
        /// oriya and oromo have names of the same length and equal gaps of 35 (256077 → 256112 →
        /// 256147). ossetian, right after them, takes 41.
        /// </summary>
        public string fenladex_oriya { get { return Accessors.EmbeddedStringReader.ReadString(256077); } }
        public string fenladex_oromo { get { return Accessors.EmbeddedStringReader.ReadString(256112); } }
        public string fenladex_ossetian { get { return Accessors.EmbeddedStringReader.ReadString(256147); } }
        /// <summary>
        /// os_user at 256188 sits between ossetian and other, so keys are not grouped by subject;
        /// only the ascending positions link neighbouring entries.
        /// </summary>
        public string fenladex_os_user { get { return Accessors.EmbeddedStringReader.ReadString(256188); } }
        public string fenladex_other { get { return Accessors.EmbeddedStringReader.ReadString(256227); } }
        public string fenladex_output { get { return Accessors.EmbeddedStringReader.ReadString(256262); } }
        /// <summary>
        /// output_invalid_target_type spans 77 to own_are_max_number at 256376.
        /// </summary>
        public string fenladex_output_invalid_target_type { get { return Accessors.EmbeddedStringReader.ReadString(256299); } }
        /// <summary>
        /// The five own_..._max_number keys have names of equal length and are each 61 apart
        /// (256376, 256437, 256498, 256559, 256620), with the same 61 leading on to package_body.
        /// </summary>
        public string fenladex_own_are_max_number { get { return Accessors.EmbeddedStringReader.ReadString(256376); } }
        public string fenladex_own_mde_max_number { get { return Accessors.EmbeddedStringReader.ReadString(256437); } }
        public string fenladex_own_tbe_max_number { get { return Accessors.EmbeddedStringReader.ReadString(256498); } }
        public string fenladex_own_tcn_max_number { get { return Accessors.EmbeddedStringReader.ReadString(256559); } }
        public string fenladex_own_viw_max_number { get { return Accessors.EmbeddedStringReader.ReadString(256620); } }
        /// <summary>
        /// package_body and package_name both have gaps of 49 (256681 → 256730 → 256779).
        /// package_specification then takes 67 and package_specification_value takes 79.
        /// </summary>
        public string fenladex_package_body { get { return Accessors.EmbeddedStringReader.ReadString(256681); } }
        public string fenladex_package_name { get { return Accessors.EmbeddedStringReader.ReadString(256730); } }
        public string fenladex_package_specification { get { return Accessors.EmbeddedStringReader.ReadString(256779); } }
        public string fenladex_package_specification_value { get { return Accessors.EmbeddedStringReader.ReadString(256846); } }
        /// <summary>
        /// page and pali are each 33 from the key that follows them (256925 → 256958, 257003 →
        /// 257036), while page_count between them takes 45.
        /// </summary>
        public string fenladex_page { get { return Accessors.EmbeddedStringReader.ReadString(256925); } }
        public string fenladex_page_count { get { return Accessors.EmbeddedStringReader.ReadString(256958); } }
        public string fenladex_pali { get { return Accessors.EmbeddedStringReader.ReadString(257003); } }
        public string fenladex_panjabi { get { return Accessors.EmbeddedStringReader.ReadString(257036); } }
        /// <summary>
        /// paragraph_count through parameter_values_supertip step by 55, 43, 69, 45, 57 and 75.
        /// Each ReadString position is the previous one plus the listed gap.
        /// </summary>
        public string fenladex_paragraph_count { get { return Accessors.EmbeddedStringReader.ReadString(257075); } }
        public string fenladex_parameter { get { return Accessors.EmbeddedStringReader.ReadString(257130); } }
        public string fenladex_parameter_is_mandatory { get { return Accessors.EmbeddedStringReader.ReadString(257173); } }
        public string fenladex_parameters { get { return Accessors.EmbeddedStringReader.ReadString(257242); } }
        public string fenladex_parameter_values { get { return Accessors.EmbeddedStringReader.ReadString(257287); } }
        public string fenladex_parameter_values_supertip { get { return Accessors.EmbeddedStringReader.ReadString(257344); } }
        /// <summary>
        /// param_list_no_match_with_java_map has the widest gap in this listing, 91 (257419 →
        /// 257510), in keeping with its long name. The two par_ keys after it take 59 and 57.
        /// </summary>
        public string fenladex_param_list_no_match_with_java_map { get { return Accessors.EmbeddedStringReader.ReadString(257419); } }
        public string fenladex_par_mb_per_second { get { return Accessors.EmbeddedStringReader.ReadString(257510); } }
        public string fenladex_par_milliseconds { get { return Accessors.EmbeddedStringReader.ReadString(257569); } }
        /// <summary>
        /// The partition keys step by 43, 59, 59, 53, 53, 45, 53, 69, 63 and 55 up to
        /// partition_value_required at 258178. partition_details and partition_failure have names
        /// of the same length and share the gap of 59.
        /// </summary>
        public string fenladex_partition { get { return Accessors.EmbeddedStringReader.ReadString(257626); } }
        public string fenladex_partition_details { get { return Accessors.EmbeddedStringReader.ReadString(257669); } }
        public string fenladex_partition_failure { get { return Accessors.EmbeddedStringReader.ReadString(257728); } }
        public string fenladex_partition_flag { get { return Accessors.EmbeddedStringReader.ReadString(257787); } }
        public string fenladex_partition_list { get { return Accessors.EmbeddedStringReader.ReadString(257840); } }
        public string fenladex_partitions { get { return Accessors.EmbeddedStringReader.ReadString(257893); } }
        public string fenladex_partition_user { get { return Accessors.EmbeddedStringReader.ReadString(257938); } }
        public string fenladex_partition_user_details { get { return Accessors.EmbeddedStringReader.ReadString(257991); } }
        public string fenladex_partition_user_list { get { return Accessors.EmbeddedStringReader.ReadString(258060); } }
        public string fenladex_partition_users { get { return Accessors.EmbeddedStringReader.ReadString(258123); } }
        public string fenladex_partition_value_required { get { return Accessors.EmbeddedStringReader.ReadString(258178); } }
        /// <summary>
        /// fenladex_par1_with_par2 comes after fenladex_partition_value_required even though its name
        /// sorts earlier. Its position (258251) still equals the previous one plus 2 × 30 + 13 =
        /// 73, so the listing follows the store's order and does not re-sort the names.
        /// </summary>
        public string fenladex_par1_with_par2 { get { return Accessors.EmbeddedStringReader.ReadString(258251); } }
        /// <summary>
        /// The password keys run from 258304 to 258975 with gaps of 41, 55, 59, 51, 63, 69, 85, 63,
        /// 79, 43, 63 and 49, the last leading to paste at 259024. passwords and
        /// passwords_different sit between password_published_document and password_set, again
        /// following the positions rather than name order.
        /// </summary>
        public string fenladex_password { get { return Accessors.EmbeddedStringReader.ReadString(258304); } }
        public string fenladex_password_access { get { return Accessors.EmbeddedStringReader.ReadString(258345); } }
        public string fenladex_password_box_mode { get { return Accessors.EmbeddedStringReader.ReadString(258400); } }
        public string fenladex_password_edit { get { return Accessors.EmbeddedStringReader.ReadString(258459); } }
        public string fenladex_password_edit_model { get { return Accessors.EmbeddedStringReader.ReadString(258510); } }
        public string fenladex_password_edit_template { get { return Accessors.EmbeddedStringReader.ReadString(258573); } }
        public string fenladex_password_inherited_definitions { get { return Accessors.EmbeddedStringReader.ReadString(258642); } }
        public string fenladex_password_is_invalid { get { return Accessors.EmbeddedStringReader.ReadString(258727); } }
        public string fenladex_password_published_document { get { return Accessors.EmbeddedStringReader.ReadString(258790); } }
        public string fenladex_passwords { get { return Accessors.EmbeddedStringReader.ReadString(258869); } }
        public string fenladex_passwords_different { get { return Accessors.EmbeddedStringReader.ReadString(258912); } }
        public string fenladex_password_set { get { return Accessors.EmbeddedStringReader.ReadString(258975); } }
        /// <summary>
        /// paste and paste_supertip are 35 and 53 from their successors, and payload at 259112 is
        /// 39 before payload_column_nr.
        /// </summary>
        public string fenladex_paste { get { return Accessors.EmbeddedStringReader.ReadString(259024); } }
        public string fenladex_paste_supertip { get { return Accessors.EmbeddedStringReader.ReadString(259059); } }
        public string fenladex_payload { get { return Accessors.EmbeddedStringReader.ReadString(259112); } }
        /// <summary>
        /// The payload keys come in pairs: a singular name, then the same name ending in s. The
        /// plural's position is always the singular's position plus 2 × (name length) + 13. For
        /// example, fenladex_payload_column1 has 21 characters, so 259271 + 55 = 259326.
        /// </summary>
        public string fenladex_payload_column_nr { get { return Accessors.EmbeddedStringReader.ReadString(259151); } }
        /// <summary>
        /// columns_nr is 61 before column1 at 259271, two more than the 59 after column_nr. Both
        /// _nr keys come ahead of the numbered columns even though a digit sorts before an
        /// underscore by ordinal value.
        /// </summary>
        public string fenladex_payload_columns_nr { get { return Accessors.EmbeddedStringReader.ReadString(259210); } }
        public string fenladex_payload_column1 { get { return Accessors.EmbeddedStringReader.ReadString(259271); } }
        public string fenladex_payload_column1s { get { return Accessors.EmbeddedStringReader.ReadString(259326); } }
        /// <summary>
        /// Two-digit column keys and their plurals alternate gaps of 57 and 59: column10 is 57
        /// before column10s, which is 59 before column100.
        /// </summary>
        public string fenladex_payload_column10 { get { return Accessors.EmbeddedStringReader.ReadString(259383); } }
        public string fenladex_payload_column10s { get { return Accessors.EmbeddedStringReader.ReadString(259440); } }
        /// <summary>
        /// fenladex_payload_column100 is one character longer than its neighbours, so the gap after it
        /// is 59 (259499 → 259558) instead of 57.
        /// </summary>
        public string fenladex_payload_column100 { get { return Accessors.EmbeddedStringReader.ReadString(259499); } }
        public string fenladex_payload_column100s { get { return Accessors.EmbeddedStringReader.ReadString(259558); } }
        /// <summary>
        /// After column100s, which is 61 before column11, the two-digit pattern of 57 then 59
        /// resumes and holds from column11 through column19s.
        /// </summary>
        public string fenladex_payload_column11 { get { return Accessors.EmbeddedStringReader.ReadString(259619); } }
        public string fenladex_payload_column11s { get { return Accessors.EmbeddedStringReader.ReadString(259676); } }
        public string fenladex_payload_column12 { get { return Accessors.EmbeddedStringReader.ReadString(259735); } }
        public string fenladex_payload_column12s { get { return Accessors.EmbeddedStringReader.ReadString(259792); } }
        public string fenladex_payload_column13 { get { return Accessors.EmbeddedStringReader.ReadString(259851); } }
        public string fenladex_payload_column13s { get { return Accessors.EmbeddedStringReader.ReadString(259908); } }
        public string fenladex_payload_column14 { get { return Accessors.EmbeddedStringReader.ReadString(259967); } }
        public string fenladex_payload_column14s { get { return Accessors.EmbeddedStringReader.ReadString(260024); } }
        public string fenladex_payload_column15 { get { return Accessors.EmbeddedStringReader.ReadString(260083); } }
        public string fenladex_payload_column15s { get { return Accessors.EmbeddedStringReader.ReadString(260140); } }
        public string fenladex_payload_column16 { get { return Accessors.EmbeddedStringReader.ReadString(260199); } }
        public string fenladex_payload_column16s { get { return Accessors.EmbeddedStringReader.ReadString(260256); } }
        public string fenladex_payload_column17 { get { return Accessors.EmbeddedStringReader.ReadString(260315); } }
        public string fenladex_payload_column17s { get { return Accessors.EmbeddedStringReader.ReadString(260372); } }
        public string fenladex_payload_column18 { get { return Accessors.EmbeddedStringReader.ReadString(260431); } }
        public string fenladex_payload_column18s { get { return Accessors.EmbeddedStringReader.ReadString(260488); } }
        public string fenladex_payload_column19 { get { return Accessors.EmbeddedStringReader.ReadString(260547); } }
        public string fenladex_payload_column19s { get { return Accessors.EmbeddedStringReader.ReadString(260604); } }
        /// <summary>
        /// The columns follow text order, not numeric order: column2 comes after column19s at
        /// 260663. As a one-digit name it returns to the 55 gap seen at column1 (260663 → 260718),
        /// then 57 to column20.
        /// </summary>
        public string fenladex_payload_column2 { get { return Accessors.EmbeddedStringReader.ReadString(260663); } }
        public string fenladex_payload_column2s { get { return Accessors.EmbeddedStringReader.ReadString(260718); } }
        public string fenladex_payload_column20 { get { return Accessors.EmbeddedStringReader.ReadString(260775); } }
        public string fenladex_payload_column20s { get { return Accessors.EmbeddedStringReader.ReadString(260832); } }
        public string fenladex_payload_column21 { get { return Accessors.EmbeddedStringReader.ReadString(260891); } }
        public string fenladex_payload_column21s { get { return Accessors.EmbeddedStringReader.ReadString(260948); } }
        public string fenladex_payload_column22 { get { return Accessors.EmbeddedStringReader.ReadString(261007); } }
        public string fenladex_payload_column22s { get { return Accessors.EmbeddedStringReader.ReadString(261064); } }
        public string fenladex_payload_column23 { get { return Accessors.EmbeddedStringReader.ReadString(261123); } }
        public string fenladex_payload_column23s { get { return Accessors.EmbeddedStringReader.ReadString(261180); } }
        public string fenladex_payload_column24 { get { return Accessors.EmbeddedStringReader.ReadString(261239); } }
        public string fenladex_payload_column24s { get { return Accessors.EmbeddedStringReader.ReadString(261296); } }
        public string fenladex_payload_column25 { get { return Accessors.EmbeddedStringReader.ReadString(261355); } }
        public string fenladex_payload_column25s { get { return Accessors.EmbeddedStringReader.ReadString(261412); } }
        public string fenladex_payload_column26 { get { return Accessors.EmbeddedStringReader.ReadString(261471); } }
        public string fenladex_payload_column26s { get { return Accessors.EmbeddedStringReader.ReadString(261528); } }
        public string fenladex_payload_column27 { get { return Accessors.EmbeddedStringReader.ReadString(261587); } }
        public string fenladex_payload_column27s { get { return Accessors.EmbeddedStringReader.ReadString(261644); } }
        public string fenladex_payload_column28 { get { return Accessors.EmbeddedStringReader.ReadString(261703); } }
        public string fenladex_payload_column28s { get { return Accessors.EmbeddedStringReader.ReadString(261760); } }
        public string fenladex_payload_column29 { get { return Accessors.EmbeddedStringReader.ReadString(261819); } }
        public string fenladex_payload_column29s { get { return Accessors.EmbeddedStringReader.ReadString(261876); } }
        /// <summary>
        /// column3 likewise follows column29s, 59 after it, and has a gap of 55 to column3s, then
        /// 57 to column30 at 262047.
        /// </summary>
        public string fenladex_payload_column3 { get { return Accessors.EmbeddedStringReader.ReadString(261935); } }
        public string fenladex_payload_column3s { get { return Accessors.EmbeddedStringReader.ReadString(261990); } }
        public string fenladex_payload_column30 { get { return Accessors.EmbeddedStringReader.ReadString(262047); } }
        public string fenladex_payload_column30s { get { return Accessors.EmbeddedStringReader.ReadString(262104); } }
        public string fenladex_payload_column31 { get { return Accessors.EmbeddedStringReader.ReadString(262163); } }
        public string fenladex_payload_column31s { get { return Accessors.EmbeddedStringReader.ReadString(262220); } }
        /// <summary>
        /// column32 reads 262279, which is 116 after column31 (the usual 57 plus 59) and the
        /// highest position in this listing. The listing stays in ascending order only if any key
        /// placed after it reads a larger position.
        /// </summary>
        public string fenladex_payload_column32 { get { return Accessors.EmbeddedStringReader.ReadString(262279); } }
    }
}
