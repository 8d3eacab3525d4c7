/*
 * Exposes a long series of read-only string properties on TranslationKeys, and each one returns
 * what EmbeddedStringReader.ReadString gives back for one fixed integer literal. No field, cache
 * or shared state is kept here, so every property read calls the reader again, and the cost and
 * any failure of a lookup happen on each access rather than once. The properties are independent
 * of one another, need no call order and take no arguments, so any formatting of the returned text
 * falls to the caller. The literals rise strictly from the first property to the last and none
 * repeats, so each property makes its own distinct reader call.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data {

    #region Translations

    /// <summary>
    /// Class with translated strings for Data.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys {
        #region Translation properties

        /// <summary>
        /// Every property below has this same shape: a getter with no backing field that passes one
        /// integer literal to EmbeddedStringReader.ReadString and returns the result directly. A
        /// caller reading the same key in a loop therefore repeats the reader call each time, and
        /// can hold the value in a local if that matters.
        /// </summary>
        public string fenladex_module_view_usage_list {
            // Only a get accessor is declared, so any assignment to this property is rejected at
            // compile time. The same holds for every property in this block.
            get {
                // The reader's result is handed back without a null check, trimming or fallback
                // text. An empty or null string, or an exception thrown by ReadString, therefore
                // reaches whoever read the property unchanged.
                return
                    EmbeddedStringReader.ReadString(
                        233005);
            }
        }

        /// <summary>
        /// Shares its name stem with the usage-list key above but reads a different literal, so the
        /// two texts are fetched separately and one can change without the other.
        /// </summary>
        public string fenladex_module_view_usages {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233074);
            }
        }

        /// <summary>
        /// This block is ordered only by the rising literals, not by topic, so unrelated keys sit
        /// next to each other. A new key placed by name may break that rising order unless its
        /// literal is chosen to fit.
        /// </summary>
        public string fenladex_mongolian {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233135);
            }
        }

        /// <summary>
        /// Returns message text only. No count of references is taken or checked by this getter,
        /// whatever the name says.
        /// </summary>
        public string fenladex_more_than_one_reference {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233178);
            }
        }

        /// <summary>
        /// This key and the documentation and user-message keys after it use three different
        /// literals. None of them is built from another by string joining in this class.
        /// </summary>
        public string fenladex_mpr {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233249);
            }
        }

        /// <summary>
        /// Forms a pair with the user-message key that follows. Both carry the same name stem, but
        /// each reads its own literal, so the longer documentation text and the shorter message can
        /// be reworded independently.
        /// </summary>
        public string fenladex_mpratr252_documentation {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233280);
            }
        }

        /// <summary>
        /// Changing this literal alters only what this property returns. The documentation property
        /// above keeps reading its own entry.
        /// </summary>
        public string fenladex_mpratr252_user_message {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233351);
            }
        }

        /// <summary>
        /// Supplies label text only. The getter reads or changes no setting of its own, so turning
        /// anything on or off happens wherever the text is used.
        /// </summary>
        public string fenladex_multicore_jit_profile {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233420);
            }
        }

        /// <summary>
        /// Plain message text. This property takes no login code and validates nothing, so any
        /// check that leads to this message happens in the code that reads it.
        /// </summary>
        public string fenladex_must_provide_login_code {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233487);
            }
        }

        public string fenladex_mve {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233558);
            }
        }

        /// <summary>
        /// The "_all" variant has its own entry at 233589. It is not built from fenladex_mve plus a
        /// suffix, so the two can be reworded independently.
        /// </summary>
        public string fenladex_mve_all {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233589);
            }
        }

        /// <summary>
        /// Documentation half of another pair. Like the pair above, it has a separate literal from
        /// its user-message partner on the next property.
        /// </summary>
        public string fenladex_mveatr237_documentation {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233628);
            }
        }

        /// <summary>
        /// Reads independently of the documentation key above. Swapping the two literals would swap
        /// the texts callers see, with no error from the compiler.
        /// </summary>
        public string fenladex_mveatr237_user_message {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233699);
            }
        }

        /// <summary>
        /// Singular form of a pair. The plural key on the next property has its own literal, so the
        /// plural is not produced by adding a suffix here.
        /// </summary>
        public string fenladex_my_application {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233768);
            }
        }

        /// <summary>
        /// Plural partner of the key above. Because the two are separate entries, a wording change
        /// to one does not carry over to the other.
        /// </summary>
        public string fenladex_my_applications {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233821);
            }
        }

        /// <summary>
        /// First of four keys sharing this stem (singular, id, ids, plural). Each reads a separate
        /// literal, and none is assembled from the others.
        /// </summary>
        public string fenladex_my_function {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233876);
            }
        }

        /// <summary>
        /// Read on its own even though the name extends the key above. The getter adds nothing to
        /// that key's text.
        /// </summary>
        public string fenladex_my_function_id {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233923);
            }
        }

        /// <summary>
        /// Plural of the id key above, stored as its own entry rather than derived from it.
        /// </summary>
        public string fenladex_my_function_ids {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        233976);
            }
        }

        /// <summary>
        /// Closes the four-key family that started three properties up. Its literal follows theirs
        /// in the rising order.
        /// </summary>
        public string fenladex_my_functions {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234031);
            }
        }

        /// <summary>
        /// Singular of a public/plural pair. Like the other pairs in this block, it has no code
        /// link to its plural partner.
        /// </summary>
        public string fenladex_my_public_application {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234080);
            }
        }

        /// <summary>
        /// Separate entry from the singular key above. Both are read in full on every access.
        /// </summary>
        public string fenladex_my_public_applications {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234147);
            }
        }

        /// <summary>
        /// Singular and plural role keys follow the same separate-literal rule as the other pairs.
        /// </summary>
        public string fenladex_my_role {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234216);
            }
        }

        public string fenladex_my_roles {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234255);
            }
        }

        /// <summary>
        /// The sample comes back as one string exactly as ReadString returns it. No values are
        /// substituted into it by this getter, so whatever it contains is shown as stored.
        /// </summary>
        public string fenladex_mysql_connection_sample {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234296);
            }
        }

        /// <summary>
        /// The getter does not parse or check the returned text as an address. A caller that opens
        /// it depends on the stored entry being well formed.
        /// </summary>
        public string fenladex_mysql_download_driver_url {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234367);
            }
        }

        /// <summary>
        /// Separate from the download key above even though both return address-like text. Each has
        /// its own literal, so one can be changed alone.
        /// </summary>
        public string fenladex_mysql_help_url {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234442);
            }
        }

        /// <summary>
        /// Placed after the two keys above because its literal is larger, not because of where its
        /// name sorts.
        /// </summary>
        public string fenladex_my_tooltip {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234495);
            }
        }

        /// <summary>
        /// A one-word key costs the same single ReadString call as the long messages. If
        /// ITranslationKeys declares a member with this exact name, renaming it here stops the
        /// class from satisfying that interface.
        /// </summary>
        public string fenladex_name {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234540);
            }
        }

        /// <summary>
        /// Start of several singular/plural pairs for name labels. Each pair member reads its own
        /// literal.
        /// </summary>
        public string fenladex_name_database {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234573);
            }
        }

        public string fenladex_name_databases {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234624);
            }
        }

        /// <summary>
        /// First of two named-range keys. Border and data texts are read separately.
        /// </summary>
        public string fenladex_named_range_border {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234677);
            }
        }

        public string fenladex_named_range_data {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234738);
            }
        }

        /// <summary>
        /// The licensee and licenses keys below share a prefix but not a literal. Neither text is
        /// built from the other.
        /// </summary>
        public string fenladex_name_licensee {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234795);
            }
        }

        public string fenladex_name_licenses {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234846);
            }
        }

        public string fenladex_name_product {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234897);
            }
        }

        public string fenladex_name_products {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234946);
            }
        }

        /// <summary>
        /// Plural of the short name key further up, stored as a separate entry.
        /// </summary>
        public string fenladex_names {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        234997);
            }
        }

        /// <summary>
        /// The schema and system pairs that follow repeat the same singular/plural layout, each
        /// with distinct literals.
        /// </summary>
        public string fenladex_name_schema {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235032);
            }
        }

        public string fenladex_name_schemas {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235079);
            }
        }

        public string fenladex_name_system {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235128);
            }
        }

        public string fenladex_name_systems {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235175);
            }
        }

        /// <summary>
        /// Opens a four-key family made of a base key, a column key, a plural column key and a
        /// plural base key. All four are read independently of each other.
        /// </summary>
        public string fenladex_natural_key {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235224);
            }
        }

        public string fenladex_natural_key_column {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235271);
            }
        }

        public string fenladex_natural_key_columns {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235332);
            }
        }

        public string fenladex_natural_keys {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235395);
            }
        }

        /// <summary>
        /// Unrelated to the keys on each side of it. Grouping in this file comes only from the
        /// rising literals.
        /// </summary>
        public string fenladex_nauru {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235444);
            }
        }

        public string fenladex_navajo {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235479);
            }
        }

        /// <summary>
        /// A short action label returned as ReadString gives it. No navigation logic runs here.
        /// </summary>
        public string fenladex_navigate {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235516);
            }
        }

        /// <summary>
        /// This key and the three after it share a name stem, but each reads its own literal.
        /// </summary>
        public string fenladex_ncr_teradata {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235557);
            }
        }

        /// <summary>
        /// The prefix is not prepended to anything in this class. Joining it to a connection name
        /// is left to the caller.
        /// </summary>
        public string fenladex_ncr_teradata_connection_name_prefix {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235606);
            }
        }

        /// <summary>
        /// A connection sample kept apart from the other sample keys in this file. It is returned
        /// without any substitution.
        /// </summary>
        public string fenladex_ncr_teradata_connection_sample {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235701);
            }
        }

        /// <summary>
        /// Like the other help-address keys, the text is not checked as an address here.
        /// </summary>
        public string fenladex_ncr_teradata_help_url {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235786);
            }
        }

        public string fenladex_ndebele_north {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235853);
            }
        }

        public string fenladex_ndebele_south {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235904);
            }
        }

        public string fenladex_ndonga {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235955);
            }
        }

        /// <summary>
        /// A question-style label. It is read the same way as every other key, with no extra
        /// handling for its wording.
        /// </summary>
        public string fenladex_need_help_question {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        235992);
            }
        }

        /// <summary>
        /// A long message is fetched in a single call like the short ones. The getter does no
        /// truncation or wrapping.
        /// </summary>
        public string fenladex_need_precision_scale_on_sync_back_field {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236053);
            }
        }

        public string fenladex_nepali {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236156);
            }
        }

        public string fenladex_never_rnd {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236193);
            }
        }

        /// <summary>
        /// Separate from the new-value key further down. The two share a word in their names but
        /// not a literal.
        /// </summary>
        public string fenladex_new {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236236);
            }
        }

        public string fenladex_new_row_sc {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236267);
            }
        }

        public string fenladex_news {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236312);
            }
        }

        /// <summary>
        /// Supplies message text only. Nothing is retried or reinstalled by this property.
        /// </summary>
        public string fenladex_new_software_installed_try_again {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236345);
            }
        }

        /// <summary>
        /// Only the subject text comes from here. No mail is composed or sent by this getter.
        /// </summary>
        public string fenladex_new_translations_overview_email_subject {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236434);
            }
        }

        public string fenladex_new_value {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236537);
            }
        }

        /// <summary>
        /// Both this key and the next-value key on the following property read their own entries.
        /// </summary>
        public string fenladex_next {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236580);
            }
        }

        public string fenladex_next_value {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236613);
            }
        }

        public string fenladex_ngen_optimizer {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236658);
            }
        }

        /// <summary>
        /// First of five keys for values placed around or between parts. Prefix, postfix and
        /// separator texts each read separate literals, so this class never joins them.
        /// </summary>
        public string fenladex_nk_postfix_value {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236711);
            }
        }

        public string fenladex_nk_postfix_values {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236768);
            }
        }

        public string fenladex_nk_prefix_value {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236827);
            }
        }

        public string fenladex_nk_prefix_values {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236882);
            }
        }

        /// <summary>
        /// The separator text is returned as stored, including any spaces it may hold. The getter
        /// does not trim.
        /// </summary>
        public string fenladex_nk_separator_value {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        236939);
            }
        }

        /// <summary>
        /// Separate from the none key further down. The two can differ in wording because they are
        /// distinct entries.
        /// </summary>
        public string fenladex_no {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237000);
            }
        }

        /// <summary>
        /// The property takes no arguments, so any code the message refers to has to be added by
        /// the caller.
        /// </summary>
        public string fenladex_no_access_to_function_with_code {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237029);
            }
        }

        public string fenladex_no_action {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237116);
            }
        }

        /// <summary>
        /// Another long message read in one call. Nothing in the getter checks whether any block is
        /// active.
        /// </summary>
        public string fenladex_no_active_blocks_in_model_user_message {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237159);
            }
        }

        public string fenladex_no_block_selected {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237260);
            }
        }

        public string fenladex_no_connection_defined {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237319);
            }
        }

        public string fenladex_no_control_attached_to_function {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237386);
            }
        }

        /// <summary>
        /// Message text only. This property reads no data back from anywhere beyond its single
        /// reader call.
        /// </summary>
        public string fenladex_no_data_found_during_read_back {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237473);
            }
        }

        public string fenladex_no_describe_possible {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237558);
            }
        }

        public string fenladex_no_id_provided {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237623);
            }
        }

        /// <summary>
        /// One of the longer messages in this block. Its whole text comes from the one literal
        /// shown.
        /// </summary>
        public string fenladex_no_license_found_install_license_as_user_system {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237676);
            }
        }

        public string fenladex_no_name_sql_file_name {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237795);
            }
        }

        /// <summary>
        /// The property never returns a string of its own choosing. Whatever ReadString yields for
        /// this literal, empty or not, is what callers get.
        /// </summary>
        public string fenladex_none {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237862);
            }
        }

        /// <summary>
        /// First of four keys that split optional from required and short text from user message.
        /// Each of the four reads its own literal.
        /// </summary>
        public string fenladex_non_negative_value_optional {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237895);
            }
        }

        public string fenladex_non_negative_value_optional_user_message {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        237974);
            }
        }

        public string fenladex_non_negative_value_required {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238079);
            }
        }

        /// <summary>
        /// Completes the optional/required family. Its user-message text is independent of the
        /// short required key two properties up.
        /// </summary>
        public string fenladex_non_negative_value_required_user_message {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238158);
            }
        }

        /// <summary>
        /// Returns only the message. No lookup by extension or mime type happens in this getter.
        /// </summary>
        public string fenladex_no_rasterizer_for_extension_and_mime_type {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238263);
            }
        }

        public string fenladex_northern_sami {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238370);
            }
        }

        public string fenladex_norwegian {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238421);
            }
        }

        public string fenladex_norwegian_nynorsk {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238464);
            }
        }

        /// <summary>
        /// Search behaviour is not touched here. The property supplies the text and nothing else.
        /// </summary>
        public string fenladex_no_search_results_refine_search_criteria {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238523);
            }
        }

        public string fenladex_no_sql_query_supplied {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238628);
            }
        }

        /// <summary>
        /// This key and the one after it are separate entries, so the longer variant is not built
        /// from the shorter one.
        /// </summary>
        public string fenladex_not_connected {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238695);
            }
        }

        public string fenladex_not_connected_to_draritix_producer {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238746);
            }
        }

        public string fenladex_notes {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238841);
            }
        }

        public string fenladex_not_logged_on {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238876);
            }
        }

        /// <summary>
        /// Carries no logon code of its own. Any code shown with this message has to be supplied by
        /// the caller.
        /// </summary>
        public string fenladex_no_user_with_logon_code {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238927);
            }
        }

        public string fenladex_no_view_with_code_found {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        238998);
            }
        }

        /// <summary>
        /// Kept apart from the code-only variant above. Each message has its own literal, so either
        /// can change alone.
        /// </summary>
        public string fenladex_no_view_with_name_and_code_found {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239069);
            }
        }

        public string fenladex_no_viw_label_singular_provided {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239158);
            }
        }

        /// <summary>
        /// No number is formatted here. The property returns only the stored text, and any size
        /// value shown with it is the caller's to supply.
        /// </summary>
        public string fenladex_nr_of_gigabyte_with_postfix {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239243);
            }
        }

        /// <summary>
        /// Singular and plural flag keys read separate literals, like the other pairs.
        /// </summary>
        public string fenladex_nullable_flag {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239322);
            }
        }

        public string fenladex_nullable_flags {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239373);
            }
        }

        public string fenladex_nullify {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239426);
            }
        }

        /// <summary>
        /// Several keys starting with number follow. Each reads one literal, and none of them
        /// counts anything.
        /// </summary>
        public string fenladex_number {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239465);
            }
        }

        public string fenladex_number_free_columns {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239502);
            }
        }

        public string fenladex_number_of {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239565);
            }
        }

        public string fenladex_number_of_available_connections {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239608);
            }
        }

        /// <summary>
        /// The time window in this name is not measured or enforced here. The getter returns label
        /// text only.
        /// </summary>
        public string fenladex_number_of_background_jobs_errored_last_hour {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239695);
            }
        }

        public string fenladex_number_of_erp_job_errors_last_hour {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239806);
            }
        }

        public string fenladex_number_of_errors {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239899);
            }
        }

        public string fenladex_number_of_job_message_errors_last_hour {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        239956);
            }
        }

        public string fenladex_number_of_nodes_processed {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240057);
            }
        }

        /// <summary>
        /// Like the other error-count keys, this computes no count. It simply fetches its own
        /// entry.
        /// </summary>
        public string fenladex_number_of_oracle_errors {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240132);
            }
        }

        public string fenladex_number_of_rows {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240203);
            }
        }

        public string fenladex_number_rows {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240256);
            }
        }

        /// <summary>
        /// Opens a long run of object-related keys. Each reads its own literal, and no two keys in
        /// the run share text through the code.
        /// </summary>
        public string fenladex_object {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240303);
            }
        }

        public string fenladex_object_checksum {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240340);
            }
        }

        public string fenladex_object_checksums {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240395);
            }
        }

        public string fenladex_object_id {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240452);
            }
        }

        public string fenladex_object_name {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240495);
            }
        }

        public string fenladex_object_origin {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240542);
            }
        }

        public string fenladex_object_origins {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240593);
            }
        }

        public string fenladex_object_owner {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240646);
            }
        }

        /// <summary>
        /// Plural of the object key near the start of this run, stored as a separate entry.
        /// </summary>
        public string fenladex_objects {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240695);
            }
        }

        public string fenladex_object_tree_change {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240734);
            }
        }

        public string fenladex_object_tree_changes {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240795);
            }
        }

        public string fenladex_object_type {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240858);
            }
        }

        public string fenladex_object_usages {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240905);
            }
        }

        public string fenladex_object_version {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        240956);
            }
        }

        public string fenladex_object_versions {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241009);
            }
        }

        /// <summary>
        /// Returns message text only. This getter checks no version itself.
        /// </summary>
        public string fenladex_office_version_not_supported {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241064);
            }
        }

        public string fenladex_ojibwa {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241145);
            }
        }

        /// <summary>
        /// Separate from the button key on the next property. Callers get whichever wording belongs
        /// to the key they read.
        /// </summary>
        public string fenladex_ok {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241182);
            }
        }

        public string fenladex_ok_button {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241211);
            }
        }

        /// <summary>
        /// The three keys sharing this stem read separate literals, and none continues or saves
        /// anything itself.
        /// </summary>
        public string fenladex_ola_configuration {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241254);
            }
        }

        public string fenladex_ola_continue_processing {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241313);
            }
        }

        public string fenladex_ola_continue_save {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241384);
            }
        }

        /// <summary>
        /// Mirrors the new-value key earlier in the file. Each keeps its own literal.
        /// </summary>
        public string fenladex_old_value {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241443);
            }
        }

        /// <summary>
        /// The plural, singular and indicator keys for delete categories are three independent
        /// entries.
        /// </summary>
        public string fenladex_on_delete_categories {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241486);
            }
        }

        public string fenladex_on_delete_category {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241551);
            }
        }

        public string fenladex_on_delete_ind {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241612);
            }
        }

        /// <summary>
        /// Message text only. The rule about default-value parameters is not applied by this
        /// getter.
        /// </summary>
        public string fenladex_only_one_parameter_as_default_value {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241663);
            }
        }

        /// <summary>
        /// The text describes a rule, but no number is checked here.
        /// </summary>
        public string fenladex_only_positive_numbers_supported {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241758);
            }
        }

        /// <summary>
        /// Supplies a caption only. No comparison of any data happens in this property.
        /// </summary>
        public string fenladex_only_show_differences {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241845);
            }
        }

        /// <summary>
        /// First of several open-related keys that follow. Each reads its own literal.
        /// </summary>
        public string fenladex_open {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241912);
            }
        }

        public string fenladex_open_file {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241945);
            }
        }

        public string fenladex_open_file_location {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        241988);
            }
        }

        public string fenladex_open_in_editor {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242049);
            }
        }

        public string fenladex_open_in_new {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242102);
            }
        }

        public string fenladex_open_selected_rows {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242149);
            }
        }

        public string fenladex_open_template {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242210);
            }
        }

        /// <summary>
        /// A longer caption in the open-template group, kept separate from the supertip key after
        /// it.
        /// </summary>
        public string fenladex_open_template_from_dms_form {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242261);
            }
        }

        public string fenladex_open_template_supertip {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242340);
            }
        }

        public string fenladex_open_web {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242409);
            }
        }

        public string fenladex_openxml_editor {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242450);
            }
        }

        /// <summary>
        /// Second to last key in this block. It shares its stem with the authentication key below,
        /// but the two texts are separate entries.
        /// </summary>
        public string fenladex_operating_system {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242503);
            }
        }

        /// <summary>
        /// Last key here, with the largest literal in this file. A key added after it keeps the
        /// rising order only if its literal is larger than this one.
        /// </summary>
        public string fenladex_operating_system_authentication {
            get {
                return
                    EmbeddedStringReader.ReadString(
                        242560);
            }
        }

        #endregion
    }

    #endregion
}
