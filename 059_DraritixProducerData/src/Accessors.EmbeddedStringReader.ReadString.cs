/*
 * Exposes a set of translated text entries as read-only string properties on Translations, which
 * derives from Draritix.Data.TranslationsBase. Every getter works the same way in two steps. It
 * passes a literal integer to Accessors.EmbeddedStringReader.ReadString, hands whatever comes back
 * to GetTranslation, and returns that result unchanged. Nothing is stored on the instance, so each
 * property read repeats both calls. Getters share no state beyond whatever those two methods hold.
 * The integer arguments rise strictly from the first property to the last, and no two properties
 * share one.
 */
namespace Draritix.Producer.Data {
  public partial class Translations : Draritix.Data.TranslationsBase {
    /// <summary>
    /// fenladex_lce passes 217734 to ReadString, the smallest argument used in this class body.
    /// Every later getter passes a larger literal, so argument order matches declaration order from
    /// here down to fenladex_lower_case.
    /// </summary>
    public string fenladex_lce {
      get {
        // The value from ReadString goes straight into GetTranslation with no null check,
        // try/catch or caching in between. A null result or an exception from either call
        // therefore reaches whoever reads the property, and each read repeats both calls.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(217734));
      }
    }

    /// <summary>
    /// The _all suffix pairs this entry with fenladex_lce above; the two are read from different
    /// offsets, so changing one leaves the other's text unchanged.
    /// </summary>
    public string fenladex_lce_all {
      // fenladex_lce_all reads 217765, which is 31 above fenladex_lce's 217734, while the next
      // step, to 217804, is 39. Because the spacing varies from entry to entry, no argument can be
      // worked out from a neighbour's by a fixed stride.
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(217765));
      }
    }

    /// <summary>
    /// Each numbered atr entry comes as a _documentation getter followed by a _user_message getter.
    /// For 205 these read 217804 and 217875, so the two texts come from two separate reads and
    /// editing one leaves the other untouched.
    /// </summary>
    public string fenladex_lceatr205_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(217804));
      }
    }

    public string fenladex_lceatr205_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(217875));
      }
    }

    /// <summary>
    /// For 206 the documentation literal 217944 lies 69 above the 205 user message, and its own
    /// user message at 218015 lies 71 higher. The documentation-before-user-message order repeats
    /// for every atr pair in this run and for the lge and lgg pairs further down.
    /// </summary>
    public string fenladex_lceatr206_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(217944));
      }
    }

    public string fenladex_lceatr206_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218015));
      }
    }

    /// <summary>
    /// None of these properties has a setter, so callers can read the text but never replace it
    /// through this class. The only input to a getter is its literal argument, which for the 208
    /// documentation is 218084.
    /// </summary>
    public string fenladex_lceatr208_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218084));
      }
    }

    public string fenladex_lceatr208_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218155));
      }
    }

    public string fenladex_lceatr209_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218224));
      }
    }

    public string fenladex_lceatr209_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218295));
      }
    }

    public string fenladex_lceatr210_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218364));
      }
    }

    public string fenladex_lceatr210_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218435));
      }
    }

    public string fenladex_lceatr211_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218504));
      }
    }

    public string fenladex_lceatr211_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218575));
      }
    }

    /// <summary>
    /// The 212 pair reads 218644 and 218715. Only these literals link a property to its text, so
    /// exchanging the two numbers would exchange what the documentation and user message getters
    /// return.
    /// </summary>
    public string fenladex_lceatr212_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218644));
      }
    }

    public string fenladex_lceatr212_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218715));
      }
    }

    public string fenladex_lceatr213_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218784));
      }
    }

    public string fenladex_lceatr213_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218855));
      }
    }

    public string fenladex_lceatr214_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218924));
      }
    }

    public string fenladex_lceatr214_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(218995));
      }
    }

    /// <summary>
    /// The 215 documentation getter passes 219064 and its user message passes 219135. Both results
    /// still go through GetTranslation, so a caller receives GetTranslation's result for the read
    /// value rather than the ReadString result itself.
    /// </summary>
    public string fenladex_lceatr215_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219064));
      }
    }

    public string fenladex_lceatr215_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219135));
      }
    }

    public string fenladex_lceatr216_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219204));
      }
    }

    public string fenladex_lceatr216_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219275));
      }
    }

    public string fenladex_lceatr217_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219344));
      }
    }

    public string fenladex_lceatr217_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219415));
      }
    }

    /// <summary>
    /// 218 closes the atr run with 219484 for documentation and 219555 for the user message. The
    /// next getter, fenladex_ldap, continues upward at 219624.
    /// </summary>
    public string fenladex_lceatr218_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219484));
      }
    }

    public string fenladex_lceatr218_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219555));
      }
    }

    public string fenladex_ldap {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219624));
      }
    }

    /// <summary>
    /// This getter and fenladex_ldap_authentication_not_configured_non_system_user just below have
    /// nearly the same name but read 219657 and 219787. They return separate texts, so a caller
    /// must pick the exact name it needs.
    /// </summary>
    public string fenladex_ldap_authentication_not_configured_for_non_system_us {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219657));
      }
    }

    public string fenladex_ldap_authentication_not_configured_non_system_user {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219787));
      }
    }

    /// <summary>
    /// fenladex_ldap_dn at 219912 and fenladex_ldap_dns at 219951 are independent reads, and the
    /// plural text is not built from the singular in code. The same holds for host/hosts,
    /// port/ports, ssl/ssls and the wallet file and pwd pairs.
    /// </summary>
    public string fenladex_ldap_dn {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219912));
      }
    }

    public string fenladex_ldap_dns {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219951));
      }
    }

    /// <summary>
    /// fenladex_ldap_dn_system (219992) and fenladex_ldap_dn_systems (220045) follow the dns entry
    /// in both declaration and argument order.
    /// </summary>
    public string fenladex_ldap_dn_system {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(219992));
      }
    }

    public string fenladex_ldap_dn_systems {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220045));
      }
    }

    public string fenladex_ldap_group {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220100));
      }
    }

    public string fenladex_ldap_host {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220145));
      }
    }

    /// <summary>
    /// fenladex_ldap_host_not_configured_in_settings, like the port, ssl flag and ssl wallet
    /// variants after it, only returns text read at its literal, here 220188. It does not itself
    /// inspect any settings or decide whether a host is configured.
    /// </summary>
    public string fenladex_ldap_host_not_configured_in_settings {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220188));
      }
    }

    public string fenladex_ldap_hosts {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220285));
      }
    }

    public string fenladex_ldap_port {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220330));
      }
    }

    /// <summary>
    /// This entry is distinct from fenladex_ldap_port_not_configured_in_settings below, even though
    /// the two names overlap.
    /// </summary>
    public string fenladex_ldap_port_not_configured_for_user_system {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220373));
      }
    }

    public string fenladex_ldap_port_not_configured_in_settings {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220478));
      }
    }

    public string fenladex_ldap_ports {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220575));
      }
    }

    public string fenladex_ldap_ssl {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220620));
      }
    }

    /// <summary>
    /// fenladex_ldap_ssl_flag reads 220661, 41 above fenladex_ldap_ssl at 220620. A label and its
    /// flag variant are separate entries, just like the singular and plural forms.
    /// </summary>
    public string fenladex_ldap_ssl_flag {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220661));
      }
    }

    public string fenladex_ldap_ssl_flag_not_configured_in_settings {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220712));
      }
    }

    public string fenladex_ldap_ssls {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220817));
      }
    }

    /// <summary>
    /// fenladex_ldap_ssl_wallet_not_configured_in_settings reads 220860, between fenladex_ldap_ssls
    /// at 220817 and fenladex_ldap_user at 220969. Since getters keep no state, each read resolves
    /// to this one literal no matter which other getters ran before it.
    /// </summary>
    public string fenladex_ldap_ssl_wallet_not_configured_in_settings {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220860));
      }
    }

    public string fenladex_ldap_user {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(220969));
      }
    }

    public string fenladex_ldap_wallet_file {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221012));
      }
    }

    /// <summary>
    /// The wallet getters come in two pairs: file/files at 221012 and 221069, and pwd/pwds at
    /// 221128 and 221183. Each of the four is an ordinary translation lookup with the same body as
    /// the rest.
    /// </summary>
    public string fenladex_ldap_wallet_files {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221069));
      }
    }

    public string fenladex_ldap_wallet_pwd {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221128));
      }
    }

    public string fenladex_ldap_wallet_pwds {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221183));
      }
    }

    public string fenladex_lde {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221240));
      }
    }

    public string fenladex_ldy {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221271));
      }
    }

    public string fenladex_learn_more {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221302));
      }
    }

    public string fenladex_least_value {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221347));
      }
    }

    public string fenladex_left_outer_join {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221394));
      }
    }

    /// <summary>
    /// fenladex_left_outer_join_flag (221449) sits between fenladex_left_outer_join (221394) and
    /// fenladex_left_outer_joins (221514), so the flag, singular and plural forms of this label
    /// each carry their own argument.
    /// </summary>
    public string fenladex_left_outer_join_flag {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221449));
      }
    }

    public string fenladex_left_outer_joins {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221514));
      }
    }

    public string fenladex_legacy_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221571));
      }
    }

    /// <summary>
    /// The legacy group reads 221571 for the code, 221618 for the name and 221665 for the plural
    /// names. A caller wanting both name forms reads two properties and so makes two ReadString
    /// calls.
    /// </summary>
    public string fenladex_legacy_name {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221618));
      }
    }

    public string fenladex_legacy_names {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221665));
      }
    }

    public string fenladex_level {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221714));
      }
    }

    public string fenladex_ley {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221749));
      }
    }

    /// <summary>
    /// fenladex_lge and fenladex_lge_all repeat the base/_all shape seen with fenladex_lce, reading
    /// 221780 and 221811. That is the same step of 31 as from 217734 to 217765.
    /// </summary>
    public string fenladex_lge {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221780));
      }
    }

    public string fenladex_lge_all {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221811));
      }
    }

    /// <summary>
    /// The single lge atr pair, 045, reads 221850 for documentation and 221921 for the user
    /// message. That step of 71 matches every documentation/user-message pair here.
    /// </summary>
    public string fenladex_lgeatr045_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221850));
      }
    }

    public string fenladex_lgeatr045_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221921));
      }
    }

    /// <summary>
    /// fenladex_lge_id and fenladex_lge_ids read 221990 and 222027, and fenladex_lgg then starts at
    /// 222066. The id entries therefore sit in the lge run by both name and argument order.
    /// </summary>
    public string fenladex_lge_id {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(221990));
      }
    }

    public string fenladex_lge_ids {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222027));
      }
    }

    public string fenladex_lgg {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222066));
      }
    }

    public string fenladex_lgg_all {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222097));
      }
    }

    /// <summary>
    /// The lgg run mirrors the lge one: base at 222066, _all at 222097, then the 128 documentation
    /// and user message at 222136 and 222207.
    /// </summary>
    public string fenladex_lggatr128_documentation {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222136));
      }
    }

    public string fenladex_lggatr128_user_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222207));
      }
    }

    public string fenladex_license {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222276));
      }
    }

    /// <summary>
    /// fenladex_license_cache_not_correctly_initialized only returns message text read at 222315.
    /// It performs no check on any cache, so when to show it is left to whatever code reads this
    /// property.
    /// </summary>
    public string fenladex_license_cache_not_correctly_initialized {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222315));
      }
    }

    public string fenladex_license_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222418));
      }
    }

    /// <summary>
    /// fenladex_licensed reads 222467, between fenladex_license_code at 222418 and
    /// fenladex_license_details at 222508. The adjective form is its own entry and is not derived
    /// from fenladex_license.
    /// </summary>
    public string fenladex_licensed {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222467));
      }
    }

    public string fenladex_license_details {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222508));
      }
    }

    public string fenladex_license_expired {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222563));
      }
    }

    /// <summary>
    /// The three license_invalid_for_* getters, for db, server and usr_schema, read 222618, 222687
    /// and 222764. They are separate messages, so a caller chooses the one matching the case it has
    /// found.
    /// </summary>
    public string fenladex_license_invalid_for_db {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222618));
      }
    }

    public string fenladex_license_invalid_for_server {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222687));
      }
    }

    public string fenladex_license_invalid_for_usr_schema {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222764));
      }
    }

    /// <summary>
    /// fenladex_license_key_invalid_contact_support reads 222849. Like the other license messages,
    /// it holds no license state and only returns translated text.
    /// </summary>
    public string fenladex_license_key_invalid_contact_support {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222849));
      }
    }

    public string fenladex_license_list {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222944));
      }
    }

    public string fenladex_license_not_started {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(222993));
      }
    }

    public string fenladex_licenses {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223056));
      }
    }

    public string fenladex_license_usage {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223097));
      }
    }

    public string fenladex_license_usage_list {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223148));
      }
    }

    /// <summary>
    /// Language-name labels such as fenladex_limburgan (223209), fenladex_lingala (223509) and
    /// fenladex_lithuanian (223864) are interleaved with unrelated entries. They use the same
    /// two-call body as every other getter.
    /// </summary>
    public string fenladex_limburgan {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223209));
      }
    }

    public string fenladex_line_count {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223252));
      }
    }

    public string fenladex_line_wrap {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223297));
      }
    }

    /// <summary>
    /// The line-wrap option labels (character, none, word) are separate entries from the
    /// fenladex_line_wrap heading above.
    /// </summary>
    public string fenladex_line_wrap_character {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223340));
      }
    }

    /// <summary>
    /// fenladex_line_wrap_none (223403) and fenladex_line_wrap_word (223456) follow
    /// fenladex_line_wrap_character (223340), so the three option labels read in declaration order.
    /// </summary>
    public string fenladex_line_wrap_none {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223403));
      }
    }

    public string fenladex_line_wrap_word {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223456));
      }
    }

    public string fenladex_lingala {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223509));
      }
    }

    public string fenladex_list {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223548));
      }
    }

    /// <summary>
    /// The list_* getters read 223581 for the code field, 223636 for the sort expression, 223701
    /// for the source, 223748 for the value field and 223805 for the where clause. All are separate
    /// from fenladex_list at 223548.
    /// </summary>
    public string fenladex_list_code_field {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223581));
      }
    }

    public string fenladex_list_sort_expression {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223636));
      }
    }

    public string fenladex_list_source {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223701));
      }
    }

    public string fenladex_list_value_field {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223748));
      }
    }

    public string fenladex_list_where_clause {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223805));
      }
    }

    public string fenladex_lithuanian {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223864));
      }
    }

    public string fenladex_load {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223909));
      }
    }

    public string fenladex_loaded_interface_at {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(223942));
      }
    }

    public string fenladex_loader_lob {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224005));
      }
    }

    /// <summary>
    /// Each loading_* getter, from fenladex_loading_addins (224050) to
    /// fenladex_loading_user_preferences (224343), returns one message. None of them performs or
    /// tracks any loading itself.
    /// </summary>
    public string fenladex_loading_addins {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224050));
      }
    }

    public string fenladex_loading_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224103));
      }
    }

    public string fenladex_loading_privileges {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224158));
      }
    }

    public string fenladex_loading_translations {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224219));
      }
    }

    public string fenladex_loading_user_info {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224284));
      }
    }

    public string fenladex_loading_user_preferences {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224343));
      }
    }

    /// <summary>
    /// fenladex_load_order reads 224416, after all the loading_* messages, even though
    /// fenladex_load at 223909 is declared well before them.
    /// </summary>
    public string fenladex_load_order {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224416));
      }
    }

    public string fenladex_location {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224461));
      }
    }

    public string fenladex_location_licensee {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224502));
      }
    }

    public string fenladex_locations {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224561));
      }
    }

    /// <summary>
    /// The four locking_* getters read 224604, 224659, 224714 and 224769, each 55 apart. That even
    /// spacing holds only here, and no getter depends on it.
    /// </summary>
    public string fenladex_locking_machine {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224604));
      }
    }

    public string fenladex_locking_os_user {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224659));
      }
    }

    public string fenladex_locking_program {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224714));
      }
    }

    public string fenladex_locking_user_name {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224769));
      }
    }

    public string fenladex_locks {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224828));
      }
    }

    public string fenladex_lock_wait {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224863));
      }
    }

    public string fenladex_log_file_format {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224906));
      }
    }

    public string fenladex_logging {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(224961));
      }
    }

    public string fenladex_logging_details {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225000));
      }
    }

    /// <summary>
    /// The logging_level_* getters give separate labels for audit, debug, error, informational and
    /// warning, plus type and types. Warning, at 225447, is declared after the type entries, and
    /// each label comes from its own call.
    /// </summary>
    public string fenladex_logging_level_audit {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225055));
      }
    }

    public string fenladex_logging_level_debug {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225118));
      }
    }

    public string fenladex_logging_level_error {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225181));
      }
    }

    public string fenladex_logging_level_informational {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225244));
      }
    }

    public string fenladex_logging_level_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225323));
      }
    }

    public string fenladex_logging_level_types {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225384));
      }
    }

    public string fenladex_logging_level_warning {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225447));
      }
    }

    public string fenladex_logging_list {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225514));
      }
    }

    public string fenladex_logging_on {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225563));
      }
    }

    public string fenladex_loggings {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225608));
      }
    }

    public string fenladex_login {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225649));
      }
    }

    /// <summary>
    /// fenladex_login and fenladex_login_code (225649 and 225684) are distinct from the logon_*
    /// getters such as fenladex_logon_code at 225864. The login and logon spellings therefore
    /// return separate texts.
    /// </summary>
    public string fenladex_login_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225684));
      }
    }

    public string fenladex_log_location {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225729));
      }
    }

    public string fenladex_log_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225778));
      }
    }

    public string fenladex_log_off {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225825));
      }
    }

    public string fenladex_logon_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225864));
      }
    }

    public string fenladex_logon_codes {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225909));
      }
    }

    /// <summary>
    /// fenladex_log_on_details_event at 225956 sits among the logon_* entries but uses the split
    /// log_on spelling, so callers must match the name exactly.
    /// </summary>
    public string fenladex_log_on_details_event {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(225956));
      }
    }

    public string fenladex_logon_message {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(226021));
      }
    }

    public string fenladex_logon_messages {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(226072));
      }
    }

    public string fenladex_logon_time {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(226125));
      }
    }

    public string fenladex_lookup_flag {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(226170));
      }
    }

    /// <summary>
    /// fenladex_lower_case closes the class body with 226217, the largest argument used. Every
    /// getter here therefore passes a value between 217734 and this one.
    /// </summary>
    public string fenladex_lower_case {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(226217));
      }
    }
  }
}
