/*
 * Returns localized text for a set of cloud translation keys, with one static accessor per key.
 * Each accessor passes the caller's owner, the caller's executionOptions and a string literal that
 * matches its own method name to GetTranslationOfKey, then returns that call's result unchanged.
 * No accessor holds state, branches or edits the text. The accessors share nothing, so callers may
 * use them in any order. A misspelled accessor name fails to compile, but a misspelled key literal
 * inside a method compiles fine, so the literals are where a typo can hide.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using Microsoft.CSharp;

using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Cloud.Shared
{
    public partial class DefaultCloudTranslations : DefaultTranslations
    {

        /// <summary>
        /// Worked trace: fenladex_cloud_requests(owner, opts) evaluates to
        /// GetTranslationOfKey(owner, opts, "fenladex_cloud_requests"). The caller gets exactly the
        /// string that call yields, with nothing trimmed, cached or formatted on the way back.
        /// </summary>
        public static string fenladex_cloud_requests(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The literal is the real lookup key. Renaming the method alone leaves lookups
            // unchanged. Editing the literal makes this accessor fetch a different entry, even
            // though every call site still compiles.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_requests");
        }

        public static string fenladex_cloud_requires_update(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Neither owner nor executionOptions is checked for null here. How a null argument or
            // an unknown key behaves depends entirely on GetTranslationOfKey, so each accessor
            // behaves the same way in those cases.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_requires_update");
        }

        public static string fenladex_cloud_resell_to_end_users(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resell_to_end_users");
        }

        public static string fenladex_cloud_resend_confirmation_code(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Returns only the text for the resend confirmation code key. No code is generated or
            // sent here, and calling it any number of times has no side effect beyond the lookup
            // itself.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resend_confirmation_code");
        }

        /// <summary>
        /// fenladex_cloud_reset_password and its email address entries are separate keys. A screen
        /// that shows the heading, the field label and the hint has to call three accessors.
        /// </summary>
        public static string fenladex_cloud_reset_password(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_password");
        }

        public static string fenladex_cloud_reset_password_email_address(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_password_email_address");
        }

        public static string fenladex_cloud_reset_password_email_address_tip(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Each _tip key is independent of its label key. Fetching the label never returns the
            // tip as well, and the two can be translated or changed separately.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_password_email_address_tip");
        }

        public static string fenladex_cloud_reset_temporary_confirm_new_password(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The temporary reset flow uses three distinct key families: reset_temporary_password,
            // reset_temporary_new_password and reset_temporary_confirm_new_password, each with its
            // own _tip. Because the keys are separate, the new-password and confirm fields can
            // carry different wording.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_temporary_confirm_new_password");
        }

        public static string fenladex_cloud_reset_temporary_confirm_new_password_tip(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_temporary_confirm_new_password_tip");
        }

        public static string fenladex_cloud_reset_temporary_new_password(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_temporary_new_password");
        }

        public static string fenladex_cloud_reset_temporary_new_password_tip(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_temporary_new_password_tip");
        }

        public static string fenladex_cloud_reset_temporary_password(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Worked trace: fenladex_cloud_reset_temporary_password(owner, opts) becomes
            // GetTranslationOfKey(owner, opts, "fenladex_cloud_reset_temporary_password"), which
            // has no _tip suffix. The hint text comes only from the accessor that follows.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_temporary_password");
        }

        public static string fenladex_cloud_reset_temporary_password_tip(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_temporary_password_tip");
        }

        public static string fenladex_cloud_reset_user_cache(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Only the label for resetting the user cache is fetched. No cache is touched by this
            // method.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_user_cache");
        }

        public static string fenladex_cloud_reset_user_cache_tip(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_user_cache_tip");
        }

        public static string fenladex_cloud_resp_disc_bullet1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The fenladex_cloud_resp_disc_bullet keys are seven independent entries numbered 1 to
            // 7. No method returns them as a list, so a caller that renders them calls each
            // accessor in turn. An eighth bullet would need a new key and a new accessor like
            // these.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resp_disc_bullet1");
        }

        public static string fenladex_cloud_resp_disc_bullet2(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resp_disc_bullet2");
        }

        public static string fenladex_cloud_resp_disc_bullet3(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resp_disc_bullet3");
        }

        public static string fenladex_cloud_resp_disc_bullet4(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resp_disc_bullet4");
        }

        public static string fenladex_cloud_resp_disc_bullet5(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Bullet numbering exists only inside the key strings. Fetching bullet5 does not
            // depend on bullets 1 to 4 having been fetched first.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resp_disc_bullet5");
        }

        public static string fenladex_cloud_resp_disc_bullet6(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resp_disc_bullet6");
        }

        public static string fenladex_cloud_resp_disc_bullet7(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resp_disc_bullet7");
        }

        /// <summary>
        /// The key name ends in _min_age_sec, but the method returns a string and parses nothing.
        /// The caller receives display text, not a number of seconds, and any numeric value must
        /// come from elsewhere.
        /// </summary>
        public static string fenladex_cloud_response_cache_min_age_sec(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_response_cache_min_age_sec");
        }

        public static string fenladex_cloud_responsible_disclosure_policy(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Returns the policy heading text under its own key. The bullet texts are fetched
            // separately through the resp_disc_bullet accessors.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_responsible_disclosure_policy");
        }

        /// <summary>
        /// The singular and plural forms are separate keys. This method does no counting or
        /// pluralising, so the caller picks between fenladex_cloud_result and fenladex_cloud_results.
        /// </summary>
        public static string fenladex_cloud_result(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_result");
        }

        public static string fenladex_cloud_results(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_results");
        }

        public static string fenladex_cloud_retrieve_refresh_from_auth_code(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The refresh and token entries that mention an auth code are plain text lookups. No
            // authorization code or token is requested, read or passed along here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_retrieve_refresh_from_auth_code");
        }

        public static string fenladex_cloud_retrieve_token_auth_code(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_retrieve_token_auth_code");
        }

        public static string fenladex_cloud_retry(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Worked trace: fenladex_cloud_retry(owner, opts) yields GetTranslationOfKey(owner,
            // opts, "fenladex_cloud_retry"). Any retrying is done by the caller, since this method
            // only supplies the label.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_retry");
        }

        public static string fenladex_cloud_review_remarks(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_review_remarks");
        }

        public static string fenladex_cloud_review_remarks_tip(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The _tip variant is a separate key, so the remarks label and its hint can be shown
            // or hidden independently.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_review_remarks_tip");
        }

        public static string fenladex_cloud_robaws(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_robaws");
        }

        public static string fenladex_cloud_roller(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_roller");
        }

        public static string fenladex_cloud_roundtrips(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Returns only the text for this key. Nothing here counts or measures anything.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_roundtrips");
        }

        public static string fenladex_cloud_route_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The _par1 suffix is part of the key and nothing more. This accessor passes no extra
            // argument to GetTranslationOfKey, so the returned text comes back exactly as looked
            // up.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_route_par1");
        }

        public static string fenladex_cloud_routes(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_routes");
        }

        public static string fenladex_cloud_row_count(GlobalState owner, ExecutionOptions executionOptions )
        {
            // fenladex_cloud_row_count and fenladex_cloud_rows are separate keys. Choosing between
            // them, and inserting any actual count, happens in the caller.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_row_count");
        }

        public static string fenladex_cloud_rows(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rows");
        }

        public static string fenladex_cloud_rt_h1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The fenladex_cloud_rt_ keys (h1, h2_par1, p1a, p1b_par1, p1c_par1, pd3_free_par1,
            // pd3_par2) are each looked up on their own. The letters and numbers are only key
            // text, and nothing here orders or joins them.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rt_h1");
        }

        public static string fenladex_cloud_rt_h2_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rt_h2_par1");
        }

        public static string fenladex_cloud_rt_p1a(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rt_p1a");
        }

        public static string fenladex_cloud_rt_p1b_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rt_p1b_par1");
        }

        public static string fenladex_cloud_rt_p1c_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rt_p1c_par1");
        }

        public static string fenladex_cloud_rt_pd3_free_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // A key with _free_ in it is a separate entry from its counterpart without it. This
            // code does not decide which one applies, so the caller picks the accessor.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rt_pd3_free_par1");
        }

        public static string fenladex_cloud_rt_pd3_par2(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rt_pd3_par2");
        }

        public static string fenladex_cloud_rtctr_free_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The fenladex_cloud_rtctr_ entries (free_par1, par1, regular_free_par1) are three
            // unrelated lookups. Changing one key's literal does not affect the other two.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rtctr_free_par1");
        }

        public static string fenladex_cloud_rtctr_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rtctr_par1");
        }

        public static string fenladex_cloud_rtctr_regular_free_par1(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_rtctr_regular_free_par1");
        }

        public static string fenladex_cloud_runtime(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_runtime");
        }

        public static string fenladex_cloud_sa_by_email_colon(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Any colon in the displayed label comes from the translation text itself, and this
            // method appends no punctuation. A caller that also adds a colon may show two.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_by_email_colon");
        }

        public static string fenladex_cloud_sa_by_phone_colon(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_by_phone_colon");
        }

        public static string fenladex_cloud_sa_contact_us(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_contact_us");
        }

        /// <summary>
        /// fenladex_cloud_sa_contact_us and fenladex_cloud_sa_contact_us1 are two different keys with
        /// separate translations. Merging them changes which text callers receive.
        /// </summary>
        public static string fenladex_cloud_sa_contact_us1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Worked trace: fenladex_cloud_sa_contact_us1(owner, opts) resolves to
            // GetTranslationOfKey(owner, opts, "fenladex_cloud_sa_contact_us1"), with the trailing
            // 1 kept in the key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_contact_us1");
        }

        public static string fenladex_cloud_sa_countries(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_countries");
        }

        public static string fenladex_cloud_sa_ctry_p1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Returns only the paragraph text for this key. The list behind
            // fenladex_cloud_sa_countries is fetched separately and is not combined with it here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_ctry_p1");
        }

        public static string fenladex_cloud_sa_disclaimer_liability(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_disclaimer_liability");
        }

        public static string fenladex_cloud_sa_disclaimer_liability_txt1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The liability heading and its _txt1 body are two lookups. A page showing both must
            // call both methods.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_disclaimer_liability_txt1");
        }

        public static string fenladex_cloud_sa_ip_address_blocked(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The three ip_address keys (blocked, outside, within) are plain lookups. This code
            // inspects no address, so choosing which message fits is the caller's job.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_ip_address_blocked");
        }

        public static string fenladex_cloud_sa_ip_address_outside(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_ip_address_outside");
        }

        public static string fenladex_cloud_sa_ip_address_within(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_ip_address_within");
        }

        public static string fenladex_cloud_sa_limitations(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Each fenladex_cloud_sa_lmt_ code (av, chem, dma, egy, hm, hr, nf, trf) has a _subj
            // key and a _desc key fetched by separate calls. Pairing them, for example _chem_subj
            // with _chem_desc, is left to the caller and is not enforced here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_limitations");
        }

        public static string fenladex_cloud_sa_lmt_av_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_av_desc");
        }

        public static string fenladex_cloud_sa_lmt_av_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_av_subj");
        }

        public static string fenladex_cloud_sa_lmt_chem_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_chem_desc");
        }

        public static string fenladex_cloud_sa_lmt_chem_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_chem_subj");
        }

        public static string fenladex_cloud_sa_lmt_dma_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_dma_desc");
        }

        public static string fenladex_cloud_sa_lmt_dma_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_dma_subj");
        }

        public static string fenladex_cloud_sa_lmt_egy_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_egy_desc");
        }

        public static string fenladex_cloud_sa_lmt_egy_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_egy_subj");
        }

        public static string fenladex_cloud_sa_lmt_hm_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_hm_desc");
        }

        public static string fenladex_cloud_sa_lmt_hm_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_hm_subj");
        }

        public static string fenladex_cloud_sa_lmt_hr_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_hr_desc");
        }

        public static string fenladex_cloud_sa_lmt_hr_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_hr_subj");
        }

        public static string fenladex_cloud_sa_lmt_nf_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_nf_desc");
        }

        public static string fenladex_cloud_sa_lmt_nf_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_nf_subj");
        }

        public static string fenladex_cloud_sa_lmt_p1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The numbered fenladex_cloud_sa_lmt_p1 to p3 keys are independent paragraphs. Their
            // order on a page is set by the order in which the caller invokes them, not by
            // anything here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_p1");
        }

        public static string fenladex_cloud_sa_lmt_p2(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_p2");
        }

        public static string fenladex_cloud_sa_lmt_p3(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_p3");
        }

        public static string fenladex_cloud_sa_lmt_trf_desc(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_trf_desc");
        }

        public static string fenladex_cloud_sa_lmt_trf_subj(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_lmt_trf_subj");
        }

        public static string fenladex_cloud_sa_p1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // fenladex_cloud_sa_p1 to fenladex_cloud_sa_p5 follow the same pattern: five separate
            // keys with no shared state, each fetched on its own call.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_p1");
        }

        public static string fenladex_cloud_sa_p2(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_p2");
        }

        public static string fenladex_cloud_sa_p3(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_p3");
        }

        public static string fenladex_cloud_sa_p4(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_p4");
        }

        public static string fenladex_cloud_sa_p5(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_p5");
        }

        public static string fenladex_cloud_sa_seo_description(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Returns the text for the description key as it stands. This method does not shorten
            // or escape it for any particular output.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_seo_description");
        }

        public static string fenladex_cloud_sa_target_groups(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_target_groups");
        }

        public static string fenladex_cloud_sa_tgrp_glb1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // fenladex_cloud_sa_tgrp_glb1 to glb6 are six separate keys, and
            // fenladex_cloud_sa_tgrp_glblist is a seventh key with its own translation. The list
            // text is not assembled here by joining the six numbered entries.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_glb1");
        }

        public static string fenladex_cloud_sa_tgrp_glb2(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_glb2");
        }

        public static string fenladex_cloud_sa_tgrp_glb3(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_glb3");
        }

        public static string fenladex_cloud_sa_tgrp_glb4(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_glb4");
        }

        public static string fenladex_cloud_sa_tgrp_glb5(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_glb5");
        }

        public static string fenladex_cloud_sa_tgrp_glb6(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_glb6");
        }

        public static string fenladex_cloud_sa_tgrp_glblist(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_glblist");
        }

        public static string fenladex_cloud_sa_tgrp_nl1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The nl group works the same way: nl1 to nl4 plus a separate nllist key. Adding nl5
            // would need both a new key and a new accessor.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_nl1");
        }

        public static string fenladex_cloud_sa_tgrp_nl2(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_nl2");
        }

        public static string fenladex_cloud_sa_tgrp_nl3(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_nl3");
        }

        public static string fenladex_cloud_sa_tgrp_nl4(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_nl4");
        }

        public static string fenladex_cloud_sa_tgrp_nllist(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_nllist");
        }

        public static string fenladex_cloud_sa_tgrp_p1(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_p1");
        }

        public static string fenladex_cloud_sa_tgrp_p2(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_p2");
        }

        public static string fenladex_cloud_sa_tgrp_us1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // The us group has one numbered key, us1, and a separate uslist key. Both are fetched
            // independently like the glb and nl groups.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_us1");
        }

        public static string fenladex_cloud_sa_tgrp_uslist(GlobalState owner, ExecutionOptions executionOptions )
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_tgrp_uslist");
        }

        public static string fenladex_cloud_sa_unavailability_errors(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Worked trace: fenladex_cloud_sa_unavailability_errors(owner, opts) returns
            // GetTranslationOfKey(owner, opts, "fenladex_cloud_sa_unavailability_errors"). No
            // error is detected or raised here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_unavailability_errors");
        }

        public static string fenladex_cloud_sa_unaverr_p1(GlobalState owner, ExecutionOptions executionOptions )
        {
            // Fetches the paragraph for the unaverr_p1 key. It has no dependency on the heading
            // accessor above and can be called without it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_unaverr_p1");
        }
    }

}
