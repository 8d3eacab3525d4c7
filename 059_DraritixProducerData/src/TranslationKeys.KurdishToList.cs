/*
 * Exposes read-only text properties on TranslationKeys, each of which passes one fixed integer
 * literal to EmbeddedStringReader.ReadString and returns that call's result unchanged. No getter
 * calls another, and no field is declared here, so reads share nothing, cache nothing and need no
 * order; every access repeats the call. The literals rise strictly in declaration order, from
 * 214348 on the first property to 223636 on the last, so no two properties pass the same value.
 * Whatever ReadString returns, null or empty included, reaches the caller unchanged, and any
 * exception it throws does too, because no getter checks or catches anything.
 */
using Draritix.Data;
using Accessors;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// System translations.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Each getter reads its text from the embedded table on every access; this class keeps no
        /// copy, so repeated reads repeat the lookup. The class holds no state, so one instance
        /// serves as well as many. Every position is fixed and must point at the start of the
        /// matching entry in the table. Changing a number, or reusing one for another property,
        /// makes that property return another entry's text rather than failing at compile time.
        /// </summary>
        public string fenladex_kurdish 
        {
            // The getter takes no parameters and does nothing but the single read, so its result
            // depends only on the literal below and on ReadString's handling of it. A caller
            // cannot select a different entry through this property.
            get
            {
                return EmbeddedStringReader.ReadString(214348);
            }
        }
        /// <summary>
        /// Positions rise in the same order as the properties are declared. A new text added
        /// between two neighbours needs a position that fits between theirs, and the table must
        /// hold an entry there.
        /// </summary>
        public string fenladex_label 
        {
            get
            {
                // As an order check, 214387 lies above 214348 from fenladex_kurdish and below
                // 214422 from fenladex_label_heading, so the strict rise holds across the first
                // three properties.
                return EmbeddedStringReader.ReadString(214387);
            }
        }
        /// <summary>
        /// The singular and plural label variants below are separate entries, each read from its
        /// own position. Editing the text of one does not change the other.
        /// </summary>
        public string fenladex_label_heading 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214422);
            }
        }
        /// <summary>
        /// This name differs from fenladex_label_heading only by the trailing s, yet it reads
        /// 214473 instead of 214422. A call site that uses the wrong one of the pair still compiles
        /// and silently shows the other text, so the choice can only be checked at the call site.
        /// </summary>
        public string fenladex_label_headings 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214473);
            }
        }
        public string fenladex_label_plural 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214526);
            }
        }
        /// <summary>
        /// The prefix variant reads 214575, the next literal after fenladex_label_plural at 214526.
        /// The getter does not build its text from that neighbour, so an edit to the plain plural
        /// text is not carried into this one.
        /// </summary>
        public string fenladex_label_plural_prefix 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214575);
            }
        }
        public string fenladex_label_plural_ref 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214638);
            }
        }
        /// <summary>
        /// The referenced variant at 214695 and the shorter ref variant at 214638 are two
        /// independent reads. Neither getter refers to the other, so keeping their wording in line
        /// is left to whoever edits the entries.
        /// </summary>
        public string fenladex_label_plural_referenced 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214695);
            }
        }
        public string fenladex_label_plurals 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214766);
            }
        }
        /// <summary>
        /// The singular group reads 214817, 214870, 214937 and 214998 in the same suffix order as
        /// the plural group above it, and fenladex_label_singulars follows at 215073. Matching the
        /// two groups by suffix shows which pairs of literals belong together when both must
        /// change.
        /// </summary>
        public string fenladex_label_singular 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214817);
            }
        }
        public string fenladex_label_singular_prefix 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214870);
            }
        }
        public string fenladex_label_singular_ref 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214937);
            }
        }
        public string fenladex_label_singular_referenced 
        {
            get
            {
                return EmbeddedStringReader.ReadString(214998);
            }
        }
        public string fenladex_label_singulars 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215073);
            }
        }
        public string fenladex_language 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215128);
            }
        }
        public string fenladex_language_details 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215169);
            }
        }
        public string fenladex_language_independent_flag 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215226);
            }
        }
        public string fenladex_language_list 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215301);
            }
        }
        /// <summary>
        /// This property reads 215352, and fenladex_languages follows at 215455. The getter neither
        /// limits nor trims the text, so a caller placing it in a narrow space receives it at
        /// whatever length ReadString yields.
        /// </summary>
        public string fenladex_language_not_supported_in_this_function 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215352);
            }
        }
        public string fenladex_languages 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215455);
            }
        }
        public string fenladex_languages_used 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215498);
            }
        }
        /// <summary>
        /// A property added between this one and fenladex_last keeps the strict rise only if its
        /// literal lies from 215552 to 215581, the values between 215551 here and 215582 below. Any
        /// value outside that range breaks the ordering that every other property in the class
        /// keeps.
        /// </summary>
        public string fenladex_lao 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215551);
            }
        }
        public string fenladex_last 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215582);
            }
        }
        public string fenladex_last_action 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215615);
            }
        }
        public string fenladex_last_author 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215662);
            }
        }
        public string fenladex_last_changed 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215709);
            }
        }
        /// <summary>
        /// fenladex_last_changed_by at 215758 and fenladex_last_changed_on at 215813 are read
        /// separately from fenladex_last_changed at 215709. No getter joins a base text to a
        /// suffix, so each combined wording is held whole in its own entry.
        /// </summary>
        public string fenladex_last_changed_by 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215758);
            }
        }
        public string fenladex_last_changed_on 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215813);
            }
        }
        public string fenladex_last_connection_name 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215868);
            }
        }
        public string fenladex_last_download_date 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215933);
            }
        }
        /// <summary>
        /// This "never" text at 215994 sits just before the matching _format property at 216073.
        /// The getter has no branch of its own, so the caller chooses between the never text and
        /// the formatted one.
        /// </summary>
        public string fenladex_last_downloaded_facts_never 
        {
            get
            {
                return EmbeddedStringReader.ReadString(215994);
            }
        }
        /// <summary>
        /// Names ending in "_format" hold texts that callers are expected to fill in with their own
        /// values. Changing the placeholders in such a text must be matched in every caller that
        /// formats it.
        /// </summary>
        public string fenladex_last_downloaded_facts_on_format 
        {
            get
            {
                // The text is returned exactly as ReadString yields it. No string.Format or other
                // substitution happens in this getter, so any placeholders reach the caller
                // unfilled.
                return EmbeddedStringReader.ReadString(216073);
            }
        }
        public string fenladex_last_error 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216160);
            }
        }
        public string fenladex_last_module 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216205);
            }
        }
        public string fenladex_last_natural_key 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216252);
            }
        }
        /// <summary>
        /// fenladex_last_nk at 216309 and fenladex_last_nks at 216348 form a pair that differs only
        /// by the final s, like the label pair further up. Each passes its own literal, and neither
        /// falls back to the other when its read gives an empty text.
        /// </summary>
        public string fenladex_last_nk 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216309);
            }
        }
        public string fenladex_last_nks 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216348);
            }
        }
        public string fenladex_last_opened_by 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216389);
            }
        }
        /// <summary>
        /// This is another _format text, at 216442, lying between fenladex_last_opened_by at 216389
        /// and fenladex_last_opened_never at 216503. The three opened texts do not refer to each
        /// other, so the caller decides whether a date or the never text is shown.
        /// </summary>
        public string fenladex_last_opened_format 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216442);
            }
        }
        public string fenladex_last_opened_never 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216503);
            }
        }
        public string fenladex_last_opened_on 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216562);
            }
        }
        public string fenladex_last_query 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216615);
            }
        }
        public string fenladex_last_sync_date 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216660);
            }
        }
        public string fenladex_last_transaction 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216713);
            }
        }
        /// <summary>
        /// The singular transaction-number text at 216770 and the plural one at 216841 are separate
        /// reads. A caller that picks between them by count does so itself, because neither getter
        /// looks at a number.
        /// </summary>
        public string fenladex_last_transaction_number 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216770);
            }
        }
        public string fenladex_last_transaction_numbers 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216841);
            }
        }
        public string fenladex_last_updated 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216914);
            }
        }
        public string fenladex_last_updated_by 
        {
            get
            {
                return EmbeddedStringReader.ReadString(216963);
            }
        }
        /// <summary>
        /// The updated group repeats the opened group's layout: by at 216963, _format at 217018,
        /// never at 217081 and on at 217142. Each is an independent literal, so reordering these
        /// declarations changes none of the returned texts.
        /// </summary>
        public string fenladex_last_updated_format 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217018);
            }
        }
        public string fenladex_last_updated_never 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217081);
            }
        }
        public string fenladex_last_updated_on 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217142);
            }
        }
        public string fenladex_last_upload_date 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217197);
            }
        }
        public string fenladex_last_uploaded_facts_never 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217254);
            }
        }
        /// <summary>
        /// The upload _format text at 217329 mirrors the download one at 216073. Both are read raw,
        /// so a caller that fills one should fill the other in the same way if the two are shown
        /// side by side.
        /// </summary>
        public string fenladex_last_uploaded_facts_on_format 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217329);
            }
        }
        public string fenladex_last_value 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217412);
            }
        }
        public string fenladex_lat 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217457);
            }
        }
        public string fenladex_latency 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217488);
            }
        }
        public string fenladex_latest_version 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217527);
            }
        }
        public string fenladex_latin 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217580);
            }
        }
        public string fenladex_latvian 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217615);
            }
        }
        /// <summary>
        /// Short names such as this one behave exactly like the longer ones: one literal, one read,
        /// no state. Here the literal is 217654, between 217615 from fenladex_latvian and 217685
        /// from fenladex_layout_range.
        /// </summary>
        public string fenladex_lay 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217654);
            }
        }
        public string fenladex_layout_range 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217685);
            }
        }
        public string fenladex_lce 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217734);
            }
        }
        /// <summary>
        /// fenladex_lce_all reads 217765, just before the first numbered documentation text at
        /// 217804. Nothing in the code ties this text to the numbered entries that follow it.
        /// </summary>
        public string fenladex_lce_all 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217765);
            }
        }
        /// <summary>
        /// The "_documentation" and "_user_message" texts come in pairs for each numbered attribute
        /// rule. Both entries must stay in step so that the screen text and the error report
        /// describe the same rule.
        /// </summary>
        public string fenladex_lceatr205_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217804);
            }
        }
        /// <summary>
        /// In each numbered pair the _documentation read comes first and the _user_message read
        /// follows, which for 205 means 217804 and then 217875. Swapping the two literals would
        /// still compile, and each text would then appear where the other belongs.
        /// </summary>
        public string fenladex_lceatr205_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217875);
            }
        }
        /// <summary>
        /// From pair to pair the _documentation literals rise by 140, from 217804 to 217944 to
        /// 218084, and the _user_message literals keep the same step, starting at 217875. The
        /// spacing is visible only in the literals and is not checked anywhere in this code.
        /// </summary>
        public string fenladex_lceatr206_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(217944);
            }
        }
        public string fenladex_lceatr206_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218015);
            }
        }
        public string fenladex_lceatr208_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218084);
            }
        }
        public string fenladex_lceatr208_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218155);
            }
        }
        public string fenladex_lceatr209_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218224);
            }
        }
        public string fenladex_lceatr209_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218295);
            }
        }
        public string fenladex_lceatr210_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218364);
            }
        }
        public string fenladex_lceatr210_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218435);
            }
        }
        public string fenladex_lceatr211_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218504);
            }
        }
        public string fenladex_lceatr211_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218575);
            }
        }
        public string fenladex_lceatr212_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218644);
            }
        }
        public string fenladex_lceatr212_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218715);
            }
        }
        public string fenladex_lceatr213_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218784);
            }
        }
        public string fenladex_lceatr213_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218855);
            }
        }
        public string fenladex_lceatr214_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218924);
            }
        }
        public string fenladex_lceatr214_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(218995);
            }
        }
        public string fenladex_lceatr215_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219064);
            }
        }
        public string fenladex_lceatr215_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219135);
            }
        }
        public string fenladex_lceatr216_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219204);
            }
        }
        public string fenladex_lceatr216_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219275);
            }
        }
        public string fenladex_lceatr217_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219344);
            }
        }
        public string fenladex_lceatr217_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219415);
            }
        }
        public string fenladex_lceatr218_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219484);
            }
        }
        /// <summary>
        /// The last numbered pair in this run reads 219484 and 219555. The next property,
        /// fenladex_ldap, continues the rise at 219624.
        /// </summary>
        public string fenladex_lceatr218_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219555);
            }
        }
        public string fenladex_ldap 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219624);
            }
        }
        /// <summary>
        /// This name and the one that follows differ only in wording, but they read different
        /// positions. Each caller gets its own entry, so the two texts can drift apart if only one
        /// is edited.
        /// </summary>
        public string fenladex_ldap_authentication_not_configured_for_non_system_us 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219657);
            }
        }
        public string fenladex_ldap_authentication_not_configured_non_system_user 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219787);
            }
        }
        public string fenladex_ldap_dn 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219912);
            }
        }
        public string fenladex_ldap_dns 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219951);
            }
        }
        /// <summary>
        /// fenladex_ldap_dn_system at 219992 and its plural at 220045 come after fenladex_ldap_dns
        /// at 219951. The declaration order follows the rising literals rather than grouping all
        /// singular names first.
        /// </summary>
        public string fenladex_ldap_dn_system 
        {
            get
            {
                return EmbeddedStringReader.ReadString(219992);
            }
        }
        public string fenladex_ldap_dn_systems 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220045);
            }
        }
        public string fenladex_ldap_group 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220100);
            }
        }
        public string fenladex_ldap_host 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220145);
            }
        }
        /// <summary>
        /// The "not_configured" texts below are the messages shown when an LDAP setting is missing.
        /// Each setting has its own entry, so a new setting needs a new text and position, not a
        /// reused one.
        /// </summary>
        public string fenladex_ldap_host_not_configured_in_settings 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220188);
            }
        }
        public string fenladex_ldap_hosts 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220285);
            }
        }
        public string fenladex_ldap_port 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220330);
            }
        }
        /// <summary>
        /// The port has two separate missing-setting texts, this one at 220373 and the in-settings
        /// one at 220478. A caller reporting a missing port must choose the right property, because
        /// the two reads share nothing.
        /// </summary>
        public string fenladex_ldap_port_not_configured_for_user_system 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220373);
            }
        }
        public string fenladex_ldap_port_not_configured_in_settings 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220478);
            }
        }
        public string fenladex_ldap_ports 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220575);
            }
        }
        public string fenladex_ldap_ssl 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220620);
            }
        }
        /// <summary>
        /// The flag text at 220661 is distinct from the plain ssl text at 220620 and from its own
        /// not-configured message at 220712. Each of the three returns its own entry.
        /// </summary>
        public string fenladex_ldap_ssl_flag 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220661);
            }
        }
        public string fenladex_ldap_ssl_flag_not_configured_in_settings 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220712);
            }
        }
        public string fenladex_ldap_ssls 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220817);
            }
        }
        public string fenladex_ldap_ssl_wallet_not_configured_in_settings 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220860);
            }
        }
        public string fenladex_ldap_user 
        {
            get
            {
                return EmbeddedStringReader.ReadString(220969);
            }
        }
        public string fenladex_ldap_wallet_file 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221012);
            }
        }
        public string fenladex_ldap_wallet_files 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221069);
            }
        }
        /// <summary>
        /// The getter returns only the text ReadString yields for 221128. The property stores
        /// nothing and accepts no assignment because it has no setter.
        /// </summary>
        public string fenladex_ldap_wallet_pwd 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221128);
            }
        }
        public string fenladex_ldap_wallet_pwds 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221183);
            }
        }
        public string fenladex_lde 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221240);
            }
        }
        public string fenladex_ldy 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221271);
            }
        }
        public string fenladex_learn_more 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221302);
            }
        }
        public string fenladex_least_value 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221347);
            }
        }
        public string fenladex_left_outer_join 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221394);
            }
        }
        /// <summary>
        /// The flag variant reads 221449, between the plain text at 221394 and the plural at
        /// 221514. It returns text only and carries no boolean.
        /// </summary>
        public string fenladex_left_outer_join_flag 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221449);
            }
        }
        public string fenladex_left_outer_joins 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221514);
            }
        }
        public string fenladex_legacy_code 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221571);
            }
        }
        public string fenladex_legacy_name 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221618);
            }
        }
        public string fenladex_legacy_names 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221665);
            }
        }
        public string fenladex_level 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221714);
            }
        }
        public string fenladex_ley 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221749);
            }
        }
        public string fenladex_lge 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221780);
            }
        }
        public string fenladex_lge_all 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221811);
            }
        }
        /// <summary>
        /// This pair follows the same pattern as the earlier numbered pairs: documentation at
        /// 221850, then user message at 221921, 71 higher. That matches the step inside each
        /// earlier pair.
        /// </summary>
        public string fenladex_lgeatr045_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221850);
            }
        }
        public string fenladex_lgeatr045_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221921);
            }
        }
        /// <summary>
        /// fenladex_lge_id follows the numbered pair, and its literal 221990 still lies above
        /// 221921. The rise holds by literal, even where the names do not fall in strict character
        /// order.
        /// </summary>
        public string fenladex_lge_id 
        {
            get
            {
                return EmbeddedStringReader.ReadString(221990);
            }
        }
        public string fenladex_lge_ids 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222027);
            }
        }
        public string fenladex_lgg 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222066);
            }
        }
        public string fenladex_lgg_all 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222097);
            }
        }
        /// <summary>
        /// A single numbered pair in this group, with documentation at 222136 and user message at
        /// 222207, again 71 apart.
        /// </summary>
        public string fenladex_lggatr128_documentation 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222136);
            }
        }
        public string fenladex_lggatr128_user_message 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222207);
            }
        }
        public string fenladex_license 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222276);
            }
        }
        /// <summary>
        /// The licence texts below are the messages for licence checks, each at its own position.
        /// Reordering the properties does not move their entries, because each position is written
        /// out in full.
        /// </summary>
        public string fenladex_license_cache_not_correctly_initialized 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222315);
            }
        }
        public string fenladex_license_code 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222418);
            }
        }
        /// <summary>
        /// fenladex_licensed at 222467 lies between fenladex_license_code at 222418 and
        /// fenladex_license_details at 222508. The declarations follow the rising literals, not a
        /// strict character order of names, so the literals and not the names decide where a new
        /// property goes.
        /// </summary>
        public string fenladex_licensed 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222467);
            }
        }
        public string fenladex_license_details 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222508);
            }
        }
        public string fenladex_license_expired 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222563);
            }
        }
        public string fenladex_license_invalid_for_db 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222618);
            }
        }
        /// <summary>
        /// The three invalid-licence texts read 222618, 222687 and 222764, one each for db, server
        /// and usr_schema. The caller picks the one matching the failed check, since no getter
        /// takes the check as input.
        /// </summary>
        public string fenladex_license_invalid_for_server 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222687);
            }
        }
        public string fenladex_license_invalid_for_usr_schema 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222764);
            }
        }
        public string fenladex_license_key_invalid_contact_support 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222849);
            }
        }
        public string fenladex_license_list 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222944);
            }
        }
        /// <summary>
        /// The not-started text at 222993 and the expired text at 222563 are separate reads. A
        /// caller reporting a licence outside its valid period chooses between them itself.
        /// </summary>
        public string fenladex_license_not_started 
        {
            get
            {
                return EmbeddedStringReader.ReadString(222993);
            }
        }
        public string fenladex_licenses 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223056);
            }
        }
        public string fenladex_license_usage 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223097);
            }
        }
        public string fenladex_license_usage_list 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223148);
            }
        }
        public string fenladex_limburgan 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223209);
            }
        }
        public string fenladex_line_count 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223252);
            }
        }
        public string fenladex_line_wrap 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223297);
            }
        }
        /// <summary>
        /// The three line-wrap option texts that follow read separate entries. Adding a new wrap
        /// option therefore needs its own entry and position.
        /// </summary>
        public string fenladex_line_wrap_character 
        {
            get
            {
                // The character option reads 223340, and the none and word options follow at
                // 223403 and 223456. The getter returns text only and does not map it to any wrap
                // setting.
                return EmbeddedStringReader.ReadString(223340);
            }
        }
        public string fenladex_line_wrap_none 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223403);
            }
        }
        public string fenladex_line_wrap_word 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223456);
            }
        }
        public string fenladex_lingala 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223509);
            }
        }
        /// <summary>
        /// fenladex_list reads 223548, and fenladex_list_code_field follows at 223581. The getters
        /// never combine them, even where one name extends the other.
        /// </summary>
        public string fenladex_list 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223548);
            }
        }
        public string fenladex_list_code_field 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223581);
            }
        }
        /// <summary>
        /// This is the last and largest literal in the class, 223636. A property added after it
        /// keeps the strict rise only with a value above 223636.
        /// </summary>
        public string fenladex_list_sort_expression 
        {
            get
            {
                return EmbeddedStringReader.ReadString(223636);
            }
        }
    }
}
