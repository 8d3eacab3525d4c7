/*
 * Each public static method here returns one piece of cloud-facing text by passing the caller's
 * GlobalState and ExecutionOptions unchanged to GetTranslationOfKey, along with a string literal
 * identical to the method's own name. The methods keep no state and never call one another, so
 * they can be called in any order and as often as needed. Whatever GetTranslationOfKey returns
 * goes straight back to the caller, with no formatting, trimming, caching or value substitution
 * added here. The lookup sees only the literal, so renaming a method without editing its literal
 * (or the reverse) still compiles but points the method at a different key.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Default > English translations of read-from-code strings.
    /// </summary>
    public partial class DefaultCloudTranslations: DefaultTranslations
    {
        /// <summary>
        /// Neither owner nor executionOptions is checked here; a null in either goes straight to
        /// GetTranslationOfKey, and that call decides what happens.
        /// </summary>
        public static string fenladex_cloud_at_least_one_numeric_character(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The literal is the only key the lookup receives; the method name plays no part at
            // run time, so the two must be kept identical by hand.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_least_one_numeric_character");
        }

        /// <summary>
        /// Same shape as the accessor above: a separate key with no shared logic, so changing one
        /// of these leaves the other unaffected.
        /// </summary>
        public static string fenladex_cloud_at_least_one_special_character(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_least_one_special_character");
        }

        /// <summary>
        /// Callers that need several of these texts at once call each accessor in turn; nothing
        /// here batches or combines the results.
        /// </summary>
        public static string fenladex_cloud_at_least_one_uppercase_character(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_least_one_uppercase_character");
        }

        /// <summary>
        /// The digit inside this key is only part of the literal text; nothing in the method reads
        /// or compares it as a number.
        /// </summary>
        public static string fenladex_cloud_at_most_5eol_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Lookup is by this exact string, so the digit and letters that follow it must match
            // the stored key character for character.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_most_5eol_dot");
        }

        public static string fenladex_cloud_at_most_5ve_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_most_5ve_dot");
        }

        /// <summary>
        /// Despite the parameter-like suffix, this accessor takes no values to insert; any further
        /// processing of the returned text is the caller's job.
        /// </summary>
        public static string fenladex_cloud_at_most_x_div_dot_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_most_x_div_dot_par2");
        }

        /// <summary>
        /// This key differs from the one above only by the 2 after "div", so the two literals are
        /// easy to confuse when editing and must not be swapped.
        /// </summary>
        public static string fenladex_cloud_at_most_x_div2_dot_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_most_x_div2_dot_par2");
        }

        /// <summary>
        /// The suffix differs from its neighbours' (par1 rather than par2), but the method body is
        /// the same; the suffix is only part of the key text.
        /// </summary>
        public static string fenladex_cloud_at_most_x_le_dot_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_most_x_le_dot_par1");
        }

        /// <summary>
        /// Begins a run of keys sharing one prefix; each is looked up on its own, so no result
        /// depends on another key in the run being present.
        /// </summary>
        public static string fenladex_cloud_atlassian(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_atlassian");
        }

        /// <summary>
        /// Every accessor in this run forwards the same two arguments, so results for the whole run
        /// come from the same owner and execution options whenever a caller passes the same pair.
        /// </summary>
        public static string fenladex_cloud_atlassian_confluence(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_atlassian_confluence");
        }

        public static string fenladex_cloud_atlassian_description(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_atlassian_description");
        }

        /// <summary>
        /// The returned text is whatever the lookup yields; this method makes no claim about its
        /// content and does not alter it.
        /// </summary>
        public static string fenladex_cloud_atlassian_four_years_free(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_atlassian_four_years_free");
        }

        public static string fenladex_cloud_atlassian_jira(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_atlassian_jira");
        }

        public static string fenladex_cloud_atlassian_jira_service_desk(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_atlassian_jira_service_desk");
        }

        /// <summary>
        /// Ends the run of keys sharing this prefix; a new key in the same group needs its own
        /// accessor with a matching literal, since nothing here builds keys from parts.
        /// </summary>
        public static string fenladex_cloud_atlassian_use_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_atlassian_use_dot");
        }

        /// <summary>
        /// A single lookup call with no branching, so a failure in GetTranslationOfKey propagates
        /// unchanged to the caller.
        /// </summary>
        public static string fenladex_cloud_audit_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_audit_email_address");
        }

        public static string fenladex_cloud_authentication(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authentication");
        }

        /// <summary>
        /// Two keys share a stem here but are separate entries; this one and the message accessor
        /// below are looked up independently.
        /// </summary>
        public static string fenladex_cloud_authentication_error_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authentication_error_dot");
        }

        /// <summary>
        /// Keeping each text behind its own method gives callers compile-time checking of the
        /// method name, but the key spelling itself is only checked when the lookup runs.
        /// </summary>
        public static string fenladex_cloud_authentication_error_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authentication_error_message");
        }

        public static string fenladex_cloud_authorization(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authorization");
        }

        /// <summary>
        /// This key and the return-url and tip keys below it share a stem but are distinct strings;
        /// none is built by adding a suffix to another.
        /// </summary>
        public static string fenladex_cloud_authorization_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authorization_code");
        }

        public static string fenladex_cloud_authorization_code_return_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authorization_code_return_url");
        }

        /// <summary>
        /// The longest key in this stem group; since it must match the stored key exactly, a
        /// missing or reordered segment gives a different lookup.
        /// </summary>
        public static string fenladex_cloud_authorization_code_return_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authorization_code_return_url_tip");
        }

        /// <summary>
        /// Sits after the return-url tip although its key is shorter; the order of methods in the
        /// class has no effect on lookups.
        /// </summary>
        public static string fenladex_cloud_authorization_code_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_authorization_code_tip");
        }

        public static string fenladex_cloud_autotask(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_autotask");
        }

        /// <summary>
        /// Another run of keys sharing one prefix, each with a plain and a tip variant that are
        /// fetched by separate calls.
        /// </summary>
        public static string fenladex_cloud_autotask_api_username(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_autotask_api_username");
        }

        public static string fenladex_cloud_autotask_api_username_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_autotask_api_username_tip");
        }

        /// <summary>
        /// Returns only the translated label text; the method handles no secret values itself, only
        /// the key string shown.
        /// </summary>
        public static string fenladex_cloud_autotask_secret(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_autotask_secret");
        }

        public static string fenladex_cloud_autotask_secret_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_autotask_secret_tip");
        }

        /// <summary>
        /// Despite the parameter-like suffix, no argument for it is accepted here; the method's
        /// signature matches every other accessor.
        /// </summary>
        public static string fenladex_cloud_av_connectors_alt_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_av_connectors_alt_par1");
        }

        public static string fenladex_cloud_available_objects(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_available_objects");
        }

        /// <summary>
        /// This key and the next differ only in the final digit, so each literal must end in the
        /// right number for its method.
        /// </summary>
        public static string fenladex_cloud_available_tables_provider_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_available_tables_provider_par1");
        }

        public static string fenladex_cloud_available_tables_provider_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_available_tables_provider_par2");
        }

        /// <summary>
        /// Two keys share a stem: the plain one and a longer one with an extra segment, each
        /// fetched on its own.
        /// </summary>
        public static string fenladex_cloud_azure_data_factory(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_azure_data_factory");
        }

        public static string fenladex_cloud_azure_data_factory_connectors(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_azure_data_factory_connectors");
        }

        /// <summary>
        /// The bank and bank-branch keys are independent entries; looking up one never falls back
        /// to the other in this code.
        /// </summary>
        public static string fenladex_cloud_bank(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bank");
        }

        public static string fenladex_cloud_bank_branch(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bank_branch");
        }

        public static string fenladex_cloud_banner_price(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_banner_price");
        }

        /// <summary>
        /// The first of several keys sharing the "basic" stem; each is a separate string, with no
        /// code here picking between them.
        /// </summary>
        public static string fenladex_cloud_basic_eol_ia(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_basic_eol_ia");
        }

        public static string fenladex_cloud_basic_exact_online_plan(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_basic_exact_online_plan");
        }

        /// <summary>
        /// The description key repeats the plan key's text plus a suffix, but the method does not
        /// derive it from that key; the full literal is written out.
        /// </summary>
        public static string fenladex_cloud_basic_exact_online_plan_description(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_basic_exact_online_plan_description");
        }

        public static string fenladex_cloud_basic_plan(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_basic_plan");
        }

        public static string fenladex_cloud_basic_plan_text(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_basic_plan_text");
        }

        /// <summary>
        /// Even though the key name ends in "url", the method returns the lookup result as a plain
        /// string and does not check or build any address.
        /// </summary>
        public static string fenladex_cloud_basic_ve_plan_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_basic_ve_plan_url");
        }

        /// <summary>
        /// Two keys sharing the "batch" stem follow; like all accessors here, neither takes or
        /// returns anything but strings.
        /// </summary>
        public static string fenladex_cloud_batch_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_batch_count");
        }

        public static string fenladex_cloud_batch_group(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_batch_group");
        }

        /// <summary>
        /// Begins a long run of paired keys: in each pair the second literal adds a 2 before its
        /// suffix and ends in par2, while the first ends in par1.
        /// </summary>
        public static string fenladex_cloud_bbiadf_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiadf_par1");
        }

        /// <summary>
        /// The 2 before the underscore is part of this key, not a counter; dropping it would look
        /// up the first key of the pair instead.
        /// </summary>
        public static string fenladex_cloud_bbiadf2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiadf2_par2");
        }

        public static string fenladex_cloud_bbibrd_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbibrd_par1");
        }

        /// <summary>
        /// Same pairing as above; each half of the pair must be renamed separately, since nothing
        /// links the two literals.
        /// </summary>
        public static string fenladex_cloud_bbibrd2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbibrd2_par2");
        }

        public static string fenladex_cloud_bbibsr_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbibsr_par1");
        }

        public static string fenladex_cloud_bbibsr2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbibsr2_par2");
        }

        public static string fenladex_cloud_bbidhb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidhb_par1");
        }

        /// <summary>
        /// The paired accessors do no joining of their two texts; a caller that needs both calls
        /// both methods and joins the results.
        /// </summary>
        public static string fenladex_cloud_bbidhb2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidhb2_par2");
        }

        public static string fenladex_cloud_bbidlr_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidlr_par1");
        }

        public static string fenladex_cloud_bbidlr2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidlr2_par2");
        }

        public static string fenladex_cloud_bbidrive_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidrive_par1");
        }

        /// <summary>
        /// Completes another par1/par2 pair; as with the others, the extra 2 must sit exactly where
        /// the stored key has it.
        /// </summary>
        public static string fenladex_cloud_bbidrive2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidrive2_par2");
        }

        public static string fenladex_cloud_bbidrr_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidrr_par1");
        }

        public static string fenladex_cloud_bbidrr2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbidrr2_par2");
        }

        public static string fenladex_cloud_bbieai_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbieai_par1");
        }

        public static string fenladex_cloud_bbieai2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbieai2_par2");
        }

        /// <summary>
        /// In this pair the par2 accessor comes before the par1 one, and the 2 sits inside the stem
        /// rather than at its end; the literal must keep that exact position.
        /// </summary>
        public static string fenladex_cloud_bbipa2b_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbipa2b_par2");
        }

        /// <summary>
        /// The par1 key of the pair above; it lacks the inner 2, so the two literals differ in more
        /// than their suffix.
        /// </summary>
        public static string fenladex_cloud_bbipab_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbipab_par1");
        }

        public static string fenladex_cloud_bbipb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbipb_par1");
        }

        public static string fenladex_cloud_bbipb2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbipb2_par2");
        }

        public static string fenladex_cloud_bbipq_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbipq_par1");
        }

        public static string fenladex_cloud_bbipq2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbipq2_par2");
        }

        /// <summary>
        /// Same inner-2 pattern as the earlier pair: the par2 key has a 2 inside its stem that the
        /// par1 key does not have.
        /// </summary>
        public static string fenladex_cloud_bbips2b_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbips2b_par2");
        }

        public static string fenladex_cloud_bbipsb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbipsb_par1");
        }

        public static string fenladex_cloud_bbiqlik2b_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiqlik2b_par2");
        }

        public static string fenladex_cloud_bbiqlikb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiqlikb_par1");
        }

        /// <summary>
        /// Four keys share this stem: two par2 and two par1, separated by a trailing a or b letter;
        /// each of the four is its own literal.
        /// </summary>
        public static string fenladex_cloud_bbiqtl2a_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiqtl2a_par2");
        }

        public static string fenladex_cloud_bbiqtl2b_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiqtl2b_par2");
        }

        /// <summary>
        /// Matches the first par2 key above except that it lacks the inner 2 and ends in par1; all
        /// four must be kept distinct when edited.
        /// </summary>
        public static string fenladex_cloud_bbiqtla_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiqtla_par1");
        }

        public static string fenladex_cloud_bbiqtlb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiqtlb_par1");
        }

        public static string fenladex_cloud_bbirt_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbirt_par1");
        }

        public static string fenladex_cloud_bbirt2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbirt2_par2");
        }

        /// <summary>
        /// Again the par2 accessor comes first in the class; as with every accessor here, its
        /// position has no effect on the text it returns.
        /// </summary>
        public static string fenladex_cloud_bbisum2b_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbisum2b_par2");
        }

        public static string fenladex_cloud_bbisumb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbisumb_par1");
        }

        public static string fenladex_cloud_bbitab2b_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbitab2b_par2");
        }

        public static string fenladex_cloud_bbitabb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbitabb_par1");
        }

        public static string fenladex_cloud_bbivs2b_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbivs2b_par2");
        }

        public static string fenladex_cloud_bbivsb_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbivsb_par1");
        }

        /// <summary>
        /// Last pair in the run; the par2 key below follows the same stem-plus-2 pattern as the
        /// others.
        /// </summary>
        public static string fenladex_cloud_bbiwai_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiwai_par1");
        }

        public static string fenladex_cloud_bbiwai2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bbiwai2_par2");
        }

        /// <summary>
        /// A single-part key with a par1 suffix and no par2 partner here; the method itself expects
        /// no values.
        /// </summary>
        public static string fenladex_cloud_become_launching_customer_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_become_launching_customer_par1");
        }

        /// <summary>
        /// The digits in this key are only part of the literal; nothing here computes anything from
        /// them.
        /// </summary>
        public static string fenladex_cloud_before_2018(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_before_2018");
        }

        public static string fenladex_cloud_bic_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bic_code");
        }

        public static string fenladex_cloud_billing_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_billing_id");
        }

        public static string fenladex_cloud_billing_reference(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_billing_reference");
        }

        /// <summary>
        /// Starts a run of keys sharing the "blocked" stem; each variant is a separate entry, and
        /// no code here picks one based on any state.
        /// </summary>
        public static string fenladex_cloud_blocked(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_blocked");
        }

        public static string fenladex_cloud_blocked_agreements(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_blocked_agreements");
        }

        public static string fenladex_cloud_blocked_invoices_overdue(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_blocked_invoices_overdue");
        }

        public static string fenladex_cloud_blocked_pending_review(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_blocked_pending_review");
        }

        /// <summary>
        /// The message key adds a suffix to the key above but is looked up on its own; it does not
        /// depend on the shorter key's result.
        /// </summary>
        public static string fenladex_cloud_blocked_pending_review_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_blocked_pending_review_message");
        }

        public static string fenladex_cloud_blocked_reason(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_blocked_reason");
        }

        public static string fenladex_cloud_blurbs(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_blurbs");
        }

        /// <summary>
        /// Keys that share a numbered stem: the digits are plain text in the literal, and the
        /// accessor neither parses nor checks them.
        /// </summary>
        public static string fenladex_cloud_boe074_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_boe074_hint");
        }

        public static string fenladex_cloud_boe074_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_boe074_user_message");
        }

        /// <summary>
        /// Differs from the preceding key only by its par1 suffix, so the two literals must not be
        /// shortened to a shared form.
        /// </summary>
        public static string fenladex_cloud_boe074_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_boe074_user_message_par1");
        }

        public static string fenladex_cloud_boe076_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_boe076_hint");
        }

        /// <summary>
        /// Two keys sharing one short stem follow; each forwards the same arguments and returns its
        /// own text.
        /// </summary>
        public static string fenladex_cloud_bol_configure_on_cloud(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bol_configure_on_cloud");
        }

        public static string fenladex_cloud_bol_monitoring(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bol_monitoring");
        }

        public static string fenladex_cloud_book_a_consultant(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_book_a_consultant");
        }

        /// <summary>
        /// Last accessor in the class; new keys added after it follow the same pattern of a method
        /// name that matches its key literal exactly.
        /// </summary>
        public static string fenladex_cloud_book_guided_tour(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_book_guided_tour");
        }
    }
}
