/*
 * Gives each translation key listed here its own static accessor method. Each accessor passes its
 * GlobalState and ExecutionOptions arguments unchanged to GetTranslationOfKey, together with a
 * string literal that matches the method's own name, and returns that lookup's result as is.
 * Callers then write a checked method name instead of a raw key string, so a mistyped name fails
 * at compile time rather than at lookup. These methods keep no state and need no call order: each
 * call runs its own lookup, and nothing is cached between calls.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;


namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Default translations for all i18n presented with i18n keywords; fallback when end-user is not supported for own language.
    /// </summary>   
    public partial class DefaultCloudTranslations : Data.DefaultTranslations
    {
        /// <summary>
        /// The key literal, not the method name, decides which text comes back. Renaming a method
        /// changes only how callers reach it, but editing the literal points the method at a
        /// different entry. In every method of this file the two are kept identical, which lets a
        /// maintainer find a key by searching for either one. The methods are static, so the
        /// GetTranslationOfKey they call without a qualifier must be reachable without an instance,
        /// whether it is declared in this class or in Data.DefaultTranslations.
        /// </summary>
        public static string fenladex_cloud_owner_company_gln_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_gln_number"); }
        /// <summary>
        /// The accessor does no checks of its own. Any handling of a null owner, null
        /// executionOptions or a key with no text belongs to GetTranslationOfKey, and this method
        /// returns whatever that call gives, null included.
        /// </summary>
        public static string fenladex_cloud_owner_company_iban(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_iban"); }
        public static string fenladex_cloud_owner_company_id(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_id"); }
        public static string fenladex_cloud_owner_company_legal_structure(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_legal_structure"); }
        public static string fenladex_cloud_owner_company_name(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_name"); }
        public static string fenladex_cloud_owner_company_paypal_identifier(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_paypal_identifier"); }
        public static string fenladex_cloud_owner_company_phone(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_phone"); }
        /// <summary>
        /// postal_code here and zip_code further down are two separate keys with separate lookups.
        /// They can resolve to different texts, so a caller has to choose one deliberately.
        /// </summary>
        public static string fenladex_cloud_owner_company_postal_code(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_postal_code"); }
        public static string fenladex_cloud_owner_company_rsin_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_rsin_number"); }
        public static string fenladex_cloud_owner_company_siret_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_siret_number"); }
        public static string fenladex_cloud_owner_company_vat_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_vat_number"); }
        /// <summary>
        /// Keys under owner_company_ take the same two arguments as every other accessor. No
        /// company or owner object is passed in, so which language or variant of the text comes
        /// back depends only on owner and executionOptions as GetTranslationOfKey reads them.
        /// </summary>
        public static string fenladex_cloud_owner_company_wage_tax_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_wage_tax_number"); }
        public static string fenladex_cloud_owner_company_web_site(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_web_site"); }
        public static string fenladex_cloud_owner_company_zip_code(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_zip_code"); }
        /// <summary>
        /// From here on the owner_ keys leave out company_. All owner_company_ keys in this file
        /// except owner_company_id have a twin here: gln_number, iban, legal_structure, name,
        /// paypal_identifier, phone, postal_code, rsin_number, siret_number, vat_number,
        /// wage_tax_number, web_site and zip_code. country, currency_code and email_address appear
        /// only in this owner_ form. A twin is a separate key, so changing the text of one leaves
        /// the other untouched.
        /// </summary>
        public static string fenladex_cloud_owner_country(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_country"); }
        public static string fenladex_cloud_owner_currency_code(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_currency_code"); }
        public static string fenladex_cloud_owner_email_address(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_email_address"); }
        public static string fenladex_cloud_owner_gln_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_gln_number"); }
        public static string fenladex_cloud_owner_iban(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_iban"); }
        public static string fenladex_cloud_owner_legal_structure(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_legal_structure"); }
        /// <summary>
        /// owner_name and owner_company_name are distinct lookups. A caller that needs the company
        /// label must call the accessor with company_ in its name; the other one does not fall back
        /// to it.
        /// </summary>
        public static string fenladex_cloud_owner_name(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_name"); }
        public static string fenladex_cloud_owner_paypal_identifier(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_paypal_identifier"); }
        public static string fenladex_cloud_owner_phone(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_phone"); }
        public static string fenladex_cloud_owner_postal_code(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_postal_code"); }
        public static string fenladex_cloud_owner_rsin_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_rsin_number"); }
        public static string fenladex_cloud_owner_siret_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_siret_number"); }
        public static string fenladex_cloud_owner_vat_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_vat_number"); }
        public static string fenladex_cloud_owner_wage_tax_number(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_wage_tax_number"); }
        public static string fenladex_cloud_owner_web_site(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_web_site"); }
        public static string fenladex_cloud_owner_zip_code(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_zip_code"); }
        /// <summary>
        /// The methods are listed by comparing keys character by character, not by numeric value.
        /// p100part_dot therefore comes before p50part_dot, because the first differing character
        /// '1' sorts before '5'. The order has no effect on behaviour, since C# resolves static
        /// methods by name, so a new key can go anywhere. Keeping to this order only makes the list
        /// easier to search.
        /// </summary>
        public static string fenladex_cloud_p100part_dot(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_p100part_dot"); }
        public static string fenladex_cloud_p50part_dot(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_p50part_dot"); }
        /// <summary>
        /// The pa_ keys (h1_par1, h2_par1, p1a, p1b, p1c, pd3_par2) come back exactly as
        /// GetTranslationOfKey returns them. No formatting is applied here, so keys ending in _par1
        /// or _par2 follow the same plain path as keys without that ending.
        /// </summary>
        public static string fenladex_cloud_pa_h1_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pa_h1_par1"); }
        public static string fenladex_cloud_pa_h2_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pa_h2_par1"); }
        public static string fenladex_cloud_pa_p1a(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pa_p1a"); }
        public static string fenladex_cloud_pa_p1b(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pa_p1b"); }
        public static string fenladex_cloud_pa_p1c(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pa_p1c"); }
        public static string fenladex_cloud_pa_pd3_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pa_pd3_par2"); }
        /// <summary>
        /// packages and pactr_par1 are single keys with no related variants in this file.
        /// </summary>
        public static string fenladex_cloud_packages(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_packages"); }
        public static string fenladex_cloud_pactr_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pactr_par1"); }
        /// <summary>
        /// The ordering treats underscore as lower than digits, and digits as lower than letters.
        /// interface_par2, interface2_par2 and interfacef_par2 differ first at the character after
        /// "interface" ('_', '2', 'f') and are listed in that order. Plain ordinal comparison would
        /// instead place '2' (0x32) before '_' (0x5F), so an ordinal sort tool would reorder these
        /// lines. That is harmless, because the order has no effect on behaviour.
        /// </summary>
        public static string fenladex_cloud_page_description_interface_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_description_interface_par2"); }
        public static string fenladex_cloud_page_description_interface2_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_description_interface2_par2"); }
        public static string fenladex_cloud_page_description_interfacef_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_description_interfacef_par2"); }
        /// <summary>
        /// The multiorg and singleorg descriptions each come as a plain key and a key with 2 added.
        /// All four are separate entries, and none of these accessors chooses between them, so the
        /// caller decides which of the pair to show.
        /// </summary>
        public static string fenladex_cloud_page_description_multiorg_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_description_multiorg_par1"); }
        public static string fenladex_cloud_page_description_multiorg2_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_description_multiorg2_par1"); }
        public static string fenladex_cloud_page_description_singleorg_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_description_singleorg_par1"); }
        public static string fenladex_cloud_page_description_singleorg2_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_description_singleorg2_par1"); }
        /// <summary>
        /// page_machine_translated_dot and page_not_found are ordinary keys. Nothing in these
        /// accessors distinguishes an error text from any other text.
        /// </summary>
        public static string fenladex_cloud_page_machine_translated_dot(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_machine_translated_dot"); }
        public static string fenladex_cloud_page_not_found(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_page_not_found"); }
        /// <summary>
        /// The ten numbered parameter keys and their _tip partners take up twenty accessors, one
        /// per key. The number is part of the key string, not an argument, and nothing here maps an
        /// integer from 1 to 10 to its accessor. Because underscore sorts before digits, the
        /// sequence runs parameter_1, parameter_1_tip, parameter_10, parameter_10_tip and then
        /// parameter_2. Adding parameter_11 means adding new accessors, and ideally a _tip partner
        /// with a literal that matches the method name.
        /// </summary>
        public static string fenladex_cloud_parameter_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_1"); }
        /// <summary>
        /// Each _tip key is looked up on its own, so a label and its tip come back from two
        /// independent calls. If the tip is missing, the label is unaffected, and the reverse holds
        /// too.
        /// </summary>
        public static string fenladex_cloud_parameter_1_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_1_tip"); }
        public static string fenladex_cloud_parameter_10(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_10"); }
        public static string fenladex_cloud_parameter_10_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_10_tip"); }
        public static string fenladex_cloud_parameter_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_2"); }
        public static string fenladex_cloud_parameter_2_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_2_tip"); }
        public static string fenladex_cloud_parameter_3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_3"); }
        public static string fenladex_cloud_parameter_3_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_3_tip"); }
        public static string fenladex_cloud_parameter_4(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_4"); }
        public static string fenladex_cloud_parameter_4_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_4_tip"); }
        public static string fenladex_cloud_parameter_5(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_5"); }
        public static string fenladex_cloud_parameter_5_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_5_tip"); }
        public static string fenladex_cloud_parameter_6(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_6"); }
        public static string fenladex_cloud_parameter_6_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_6_tip"); }
        public static string fenladex_cloud_parameter_7(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_7"); }
        public static string fenladex_cloud_parameter_7_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_7_tip"); }
        public static string fenladex_cloud_parameter_8(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_8"); }
        public static string fenladex_cloud_parameter_8_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_8_tip"); }
        public static string fenladex_cloud_parameter_9(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_9"); }
        public static string fenladex_cloud_parameter_9_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_9_tip"); }
        /// <summary>
        /// parameter_list, parameter_par1, parameter_par2 and parameter_values share the parameter_
        /// prefix but are ordinary keys. They are not part of the numbered set above.
        /// </summary>
        public static string fenladex_cloud_parameter_list(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_list"); }
        public static string fenladex_cloud_parameter_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_par1"); }
        public static string fenladex_cloud_parameter_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_par2"); }
        public static string fenladex_cloud_parameter_values(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_values"); }
        /// <summary>
        /// part_of_draritix_cloud_lc is kept as it stands. The literal must match the stored key
        /// character for character, including the trailing _lc.
        /// </summary>
        public static string fenladex_cloud_part_of_draritix_cloud_lc(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_part_of_draritix_cloud_lc"); }
        /// <summary>
        /// The partition keys run from partition to partitions_sel_par1. The singular and plural
        /// forms, such as partition_par1 and partitions_par1, are different keys and can resolve to
        /// different texts.
        /// </summary>
        public static string fenladex_cloud_partition(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partition"); }
        public static string fenladex_cloud_partition_count(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partition_count"); }
        public static string fenladex_cloud_partition_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partition_par1"); }
        public static string fenladex_cloud_partition_pattern(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partition_pattern"); }
        public static string fenladex_cloud_partition_usage(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partition_usage"); }
        public static string fenladex_cloud_partitions(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partitions"); }
        public static string fenladex_cloud_partitions_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partitions_par1"); }
        public static string fenladex_cloud_partitions_sel_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partitions_sel_par1"); }
        /// <summary>
        /// party_id_par1 sorts after the partition keys because 'y' follows 't' at the fifth
        /// character of party and partition.
        /// </summary>
        public static string fenladex_cloud_party_id_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_party_id_par1"); }
        /// <summary>
        /// The password_ keys start here and run through password_tip, with passwords_should_match
        /// following as the only plural form. The password_ keys only look up display texts, such
        /// as labels, hints, rule messages and status words. They receive no password value and
        /// check nothing themselves.
        /// </summary>
        public static string fenladex_cloud_password(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password"); }
        public static string fenladex_cloud_password_at_least_n_characters_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_at_least_n_characters_par1"); }
        /// <summary>
        /// attempts_hint and attempts_message form a pair like the no_spaces hint and msg pair
        /// below. Each half has its own key, so the two texts are changed independently.
        /// </summary>
        public static string fenladex_cloud_password_attempts_hint(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_attempts_hint"); }
        public static string fenladex_cloud_password_attempts_message(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_attempts_message"); }
        public static string fenladex_cloud_password_changed_user(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_changed_user"); }
        public static string fenladex_cloud_password_history_policy_violation(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_history_policy_violation"); }
        public static string fenladex_cloud_password_minimum_length_message_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_minimum_length_message_par1"); }
        /// <summary>
        /// password_must_match_confirm_password and passwords_should_match (further down) are
        /// distinct keys with separate lookups. Callers pick one of them, and changing one text
        /// does not change the other.
        /// </summary>
        public static string fenladex_cloud_password_must_match_confirm_password(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_must_match_confirm_password"); }
        public static string fenladex_cloud_password_no_spaces_hint(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_no_spaces_hint"); }
        public static string fenladex_cloud_password_no_spaces_msg(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_no_spaces_msg"); }
        public static string fenladex_cloud_password_not_set(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_not_set"); }
        /// <summary>
        /// password_requires_at_least is followed by four one_ variants for lowercase, numeric,
        /// special and uppercase characters. Each is a separate lookup, so a caller that lists
        /// several rules calls several accessors and combines the results itself.
        /// </summary>
        public static string fenladex_cloud_password_requires_at_least(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_requires_at_least"); }
        public static string fenladex_cloud_password_requires_at_least_one_lowercase_character(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_requires_at_least_one_lowercase_character"); }
        public static string fenladex_cloud_password_requires_at_least_one_numeric_character(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_requires_at_least_one_numeric_character"); }
        public static string fenladex_cloud_password_requires_at_least_one_special_character(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_requires_at_least_one_special_character"); }
        public static string fenladex_cloud_password_requires_at_least_one_uppercase_character(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_requires_at_least_one_uppercase_character"); }
        /// <summary>
        /// reset_count and reset_count_tip follow the same label-and-tip pattern as the numbered
        /// parameters. The tip is looked up independently of its label.
        /// </summary>
        public static string fenladex_cloud_password_reset_count(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_reset_count"); }
        public static string fenladex_cloud_password_reset_count_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_reset_count_tip"); }
        /// <summary>
        /// password_set, password_specified and password_not_set (above) are three separate status
        /// texts. These accessors never pick one based on any password state, so that choice rests
        /// with the caller.
        /// </summary>
        public static string fenladex_cloud_password_set(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_set"); }
        public static string fenladex_cloud_password_specified(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_specified"); }
        public static string fenladex_cloud_password_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_password_tip"); }
        public static string fenladex_cloud_passwords_should_match(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_passwords_should_match"); }
        /// <summary>
        /// path is a short single-word key like password. It is resolved through the same
        /// GetTranslationOfKey call as every other accessor.
        /// </summary>
        public static string fenladex_cloud_path(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_path"); }
        /// <summary>
        /// paused sorts after path because 'u' follows 't' at the third character. Like every
        /// accessor here, it returns whatever GetTranslationOfKey yields for its literal key.
        /// </summary>
        public static string fenladex_cloud_paused(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_paused"); }
    }
}
