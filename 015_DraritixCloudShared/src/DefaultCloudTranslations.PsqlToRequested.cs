/*
 * Exposes a block of text keys as static methods, one per key, each named exactly like its key.
 * Each method passes its GlobalState and ExecutionOptions arguments, untouched, to
 * GetTranslationOfKey along with a string literal identical to its own name, and returns the
 * result. No method branches, caches or combines keys. The methods are listed in ordinal order of
 * their keys, from fenladex_cloud_psql_packages to fenladex_cloud_requested_page_unknown_dot. All
 * state arrives through the two arguments, so the methods can be called in any order, and each
 * call is an independent lookup.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    public partial class DefaultCloudTranslations: DefaultTranslations
    {
        /// <summary>
        /// Like every member here, the method is static and reads nothing from the class itself.
        /// Its only inputs besides the fixed key are owner and executionOptions, and neither is
        /// checked for null before being passed on.
        /// </summary>
        public static string fenladex_cloud_psql_packages(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The first two arguments are named but stay in their declared positions, which lets
            // the key follow as a plain positional argument. Moving either named argument out of
            // place would make the trailing literal a compile error. The ! only silences the
            // compiler's nullable warning and adds no runtime check, so whatever
            // GetTranslationOfKey returns, null included, reaches the caller unchanged despite the
            // string return type.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_psql_packages")!;
        }

        /// <summary>
        /// fenladex_cloud_public_data and fenladex_cloud_public_data_description are independent
        /// lookups. The second is not built from the first, so each key has to exist on its own.
        /// </summary>
        public static string fenladex_cloud_public_data(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_public_data")!;
        }

        public static string fenladex_cloud_public_data_description(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Only the literal matters at runtime, not the method name. Renaming the method leaves
            // the lookup unchanged, while editing the literal changes which entry is fetched.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_public_data_description")!;
        }

        public static string fenladex_cloud_public_proxy(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Traced: fenladex_cloud_public_proxy(o, e) calls GetTranslationOfKey(owner: o,
            // executionOptions: e, "fenladex_cloud_public_proxy") and returns that value as is. No
            // trimming, formatting or fallback is added here.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_public_proxy")!;
        }

        public static string fenladex_cloud_public_query_parameters(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Nothing in this method parses or substitutes anything in the returned text; it goes
            // out exactly as GetTranslationOfKey gives it.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_public_query_parameters")!;
        }

        /// <summary>
        /// The three fenladex_cloud_push_ methods share a prefix only by name. Each performs its
        /// own lookup, and calling one has no effect on the others.
        /// </summary>
        public static string fenladex_cloud_push_content_type(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_push_content_type")!;
        }

        public static string fenladex_cloud_push_payload(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_push_payload")!;
        }

        public static string fenladex_cloud_push_url(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_push_url")!;
        }

        /// <summary>
        /// fenladex_cloud_python sorts after the push_ keys because 'y' follows 'u'. That ordinal
        /// placement gives a new key a predictable spot in this list.
        /// </summary>
        public static string fenladex_cloud_python(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_python")!;
        }

        /// <summary>
        /// fenladex_cloud_qlik is a prefix of several keys that follow, but prefixes carry no
        /// meaning at runtime. The lookup receives only the full literal, so no longer key falls
        /// back to this one.
        /// </summary>
        public static string fenladex_cloud_qlik(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik")!;
        }

        public static string fenladex_cloud_qlik_cloud(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_cloud")!;
        }

        public static string fenladex_cloud_qlik_connector(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_connector")!;
        }

        public static string fenladex_cloud_qlik_connector_title(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The "_title" key is looked up on its own, independent of fenladex_cloud_qlik_connector
            // above.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_connector_title")!;
        }

        /// <summary>
        /// Segments such as _h1, _p1a and _par1 exist only in the key text. This method neither
        /// interprets them nor supplies any value to go with them.
        /// </summary>
        public static string fenladex_cloud_qlik_h1_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_h1_par1")!;
        }

        public static string fenladex_cloud_qlik_h2_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_h2_par1")!;
        }

        public static string fenladex_cloud_qlik_p1a_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_p1a_par1")!;
        }

        public static string fenladex_cloud_qlik_p1b_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_p1b_par1")!;
        }

        /// <summary>
        /// fenladex_cloud_qlik_p1c and fenladex_cloud_qlik_p1f have no _par suffix, unlike p1a_par1
        /// and p1b_par1 just above, yet the call is identical. The suffix changes nothing in how
        /// this class behaves.
        /// </summary>
        public static string fenladex_cloud_qlik_p1c(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_p1c")!;
        }

        public static string fenladex_cloud_qlik_p1f(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_p1f")!;
        }

        /// <summary>
        /// _pd3_par2 sorts after _p1f because '1' precedes 'd' in ordinal comparison. The same rule
        /// places qlikctr after every qlik_ key, since '_' precedes 'c'.
        /// </summary>
        public static string fenladex_cloud_qlik_pd3_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlik_pd3_par2")!;
        }

        /// <summary>
        /// fenladex_cloud_qlikctr_par1 is a key of its own, not fenladex_cloud_qlik with anything
        /// added at runtime.
        /// </summary>
        public static string fenladex_cloud_qlikctr_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qlikctr_par1")!;
        }

        /// <summary>
        /// The qtl_ keys only partly mirror the qlik_ ones. Both sets have h1, h2, p1a, p1b, p1c,
        /// p1f and pd3_par2, but only qtl_ adds p1d_par1, p1e, p1g, p1h, p1i and the pd3_free keys.
        /// A change made to one set therefore does not map one-to-one onto the other.
        /// </summary>
        public static string fenladex_cloud_qtl_h1_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_h1_par1")!;
        }

        public static string fenladex_cloud_qtl_h2_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_h2_par1")!;
        }

        public static string fenladex_cloud_qtl_p1a_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1a_par1")!;
        }

        public static string fenladex_cloud_qtl_p1b_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1b_par1")!;
        }

        public static string fenladex_cloud_qtl_p1c(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1c")!;
        }

        /// <summary>
        /// p1d carries _par1 while its neighbours p1c and p1e do not. Each literal is copied
        /// exactly, so a new sibling's suffix has to be checked against the stored key.
        /// </summary>
        public static string fenladex_cloud_qtl_p1d_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1d_par1")!;
        }

        public static string fenladex_cloud_qtl_p1e(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1e")!;
        }

        public static string fenladex_cloud_qtl_p1f(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1f")!;
        }

        /// <summary>
        /// p1g, p1h and p1i appear only under qtl_; this list has no qlik_ counterparts for them.
        /// </summary>
        public static string fenladex_cloud_qtl_p1g(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1g")!;
        }

        public static string fenladex_cloud_qtl_p1h(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1h")!;
        }

        public static string fenladex_cloud_qtl_p1i(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_p1i")!;
        }

        /// <summary>
        /// free1 and free2 are two separate keys with a digit inside the name. No method here takes
        /// an index to choose between them.
        /// </summary>
        public static string fenladex_cloud_qtl_pd3_free1_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_pd3_free1_par1")!;
        }

        public static string fenladex_cloud_qtl_pd3_free2_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_pd3_free2_par1")!;
        }

        public static string fenladex_cloud_qtl_pd3_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtl_pd3_par2")!;
        }

        /// <summary>
        /// There are three qtlctr keys: free_par1, par1 and regular_free_par1. They are listed as
        /// free, par, regular purely by ordinal order of the literal.
        /// </summary>
        public static string fenladex_cloud_qtlctr_free_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtlctr_free_par1")!;
        }

        public static string fenladex_cloud_qtlctr_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtlctr_par1")!;
        }

        public static string fenladex_cloud_qtlctr_regular_free_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_qtlctr_regular_free_par1")!;
        }

        /// <summary>
        /// fenladex_cloud_quantity comes after every qtl key because 'u' follows 't'. Its body is
        /// the same one-line forward used throughout.
        /// </summary>
        public static string fenladex_cloud_quantity(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_quantity")!;
        }

        /// <summary>
        /// The rate_exemption keys run from 1 to 7, but only 1, 2 and 4 carry _par2, while 3, 5, 6
        /// and 7 are plain. Each number is fixed in its literal, so reaching exemption 5 means
        /// calling fenladex_cloud_rate_exemption5; no method computes the key from a number.
        /// </summary>
        public static string fenladex_cloud_rate_exemption1_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rate_exemption1_par2")!;
        }

        public static string fenladex_cloud_rate_exemption2_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rate_exemption2_par2")!;
        }

        public static string fenladex_cloud_rate_exemption3(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rate_exemption3")!;
        }

        public static string fenladex_cloud_rate_exemption4_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rate_exemption4_par2")!;
        }

        public static string fenladex_cloud_rate_exemption5(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rate_exemption5")!;
        }

        public static string fenladex_cloud_rate_exemption6(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rate_exemption6")!;
        }

        public static string fenladex_cloud_rate_exemption7(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rate_exemption7")!;
        }

        /// <summary>
        /// fenladex_cloud_rd_seo_description precedes fenladex_cloud_rdw_nl because '_' sorts
        /// before 'w'.
        /// </summary>
        public static string fenladex_cloud_rd_seo_description(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rd_seo_description")!;
        }

        public static string fenladex_cloud_rdw_nl(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_rdw_nl")!;
        }

        /// <summary>
        /// Each call performs a fresh lookup, and nothing in this class keeps the returned string.
        /// What repeated calls return depends entirely on GetTranslationOfKey.
        /// </summary>
        public static string fenladex_cloud_read_more(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_read_more")!;
        }

        public static string fenladex_cloud_reason(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_reason")!;
        }

        /// <summary>
        /// reason_of_disablement is looked up separately from fenladex_cloud_reason, so a caller
        /// wanting both texts makes two calls.
        /// </summary>
        public static string fenladex_cloud_reason_of_disablement(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_reason_of_disablement")!;
        }

        public static string fenladex_cloud_receiving_url(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_receiving_url")!;
        }

        /// <summary>
        /// Four keys share the recover_credentials stem: the base key, _message, _set_message and
        /// _tip. Each has its own method, and none is derived from the base text.
        /// </summary>
        public static string fenladex_cloud_recover_credentials(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_recover_credentials")!;
        }

        public static string fenladex_cloud_recover_credentials_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_recover_credentials_message")!;
        }

        public static string fenladex_cloud_recover_credentials_set_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_recover_credentials_set_message")!;
        }

        public static string fenladex_cloud_recover_credentials_tip(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_recover_credentials_tip")!;
        }

        public static string fenladex_cloud_redirect_uri(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_redirect_uri")!;
        }

        /// <summary>
        /// This method takes no extra argument and passes no value along with the key. Anything
        /// done to the returned text happens outside this class.
        /// </summary>
        public static string fenladex_cloud_redirect_uri_must_be_set_to_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_redirect_uri_must_be_set_to_par1")!;
        }

        public static string fenladex_cloud_redirect_uri_tip(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_redirect_uri_tip")!;
        }

        /// <summary>
        /// The literal is spelled "referer". A different spelling would point the lookup at a
        /// different key.
        /// </summary>
        public static string fenladex_cloud_referer(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_referer")!;
        }

        public static string fenladex_cloud_refresh_authorization(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_refresh_authorization")!;
        }

        public static string fenladex_cloud_refresh_data(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_refresh_data")!;
        }

        /// <summary>
        /// The refresh_ keys run authorization, data, token, then the token variants, because a key
        /// that is a prefix of another sorts first in ordinal order.
        /// </summary>
        public static string fenladex_cloud_refresh_token(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_refresh_token")!;
        }

        /// <summary>
        /// refresh_token_expired_hint_par2 and refresh_token_expired_message are independent keys.
        /// Fetching one does not fetch the other.
        /// </summary>
        public static string fenladex_cloud_refresh_token_expired_hint_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_refresh_token_expired_hint_par2")!;
        }

        public static string fenladex_cloud_refresh_token_expired_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_refresh_token_expired_message")!;
        }

        public static string fenladex_cloud_refresh_token_tip(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_refresh_token_tip")!;
        }

        /// <summary>
        /// fenladex_cloud_regarding and fenladex_cloud_regards differ only after "regard", so a
        /// one-letter slip in either literal would select a different key.
        /// </summary>
        public static string fenladex_cloud_regarding(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_regarding")!;
        }

        public static string fenladex_cloud_regards(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_regards")!;
        }

        public static string fenladex_cloud_region(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_region")!;
        }

        /// <summary>
        /// The region variants add _conf, _lc and _name segments as plain text in the literal. They
        /// are not applied as transformations to the fenladex_cloud_region result.
        /// </summary>
        public static string fenladex_cloud_region_conf_lc_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_region_conf_lc_par2")!;
        }

        public static string fenladex_cloud_region_lc_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_region_lc_par1")!;
        }

        public static string fenladex_cloud_region_name_conf_lc_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_region_name_conf_lc_par1")!;
        }

        /// <summary>
        /// The _dot ending is part of the literal; this method appends nothing to the text it
        /// returns.
        /// </summary>
        public static string fenladex_cloud_register_account_dot(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_register_account_dot")!;
        }

        public static string fenladex_cloud_register_cloud(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_register_cloud")!;
        }

        public static string fenladex_cloud_register_new_organisation(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_register_new_organisation")!;
        }

        public static string fenladex_cloud_register_skip_or_dot(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_register_skip_or_dot")!;
        }

        /// <summary>
        /// fenladex_cloud_registered sorts after every register_ key because '_' precedes 'e'.
        /// </summary>
        public static string fenladex_cloud_registered(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_registered")!;
        }

        public static string fenladex_cloud_registered_utc(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // This is a separate key from fenladex_cloud_registered. The "_utc" suffix belongs to the
            // key and is not added at runtime.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_registered_utc")!;
        }

        public static string fenladex_cloud_related_pages(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_related_pages")!;
        }

        public static string fenladex_cloud_related_videos(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_related_videos")!;
        }

        /// <summary>
        /// related_videos_par1 is a separate entry from related_videos; the shared stem links them
        /// in name only.
        /// </summary>
        public static string fenladex_cloud_related_videos_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_related_videos_par1")!;
        }

        /// <summary>
        /// release, release_notes, release_tests and releases are four distinct keys. releases
        /// follows release_tests because '_' precedes 's', and calling fenladex_cloud_release never
        /// returns the text stored under the plural key.
        /// </summary>
        public static string fenladex_cloud_release(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_release")!;
        }

        public static string fenladex_cloud_release_notes(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_release_notes")!;
        }

        public static string fenladex_cloud_release_tests(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_release_tests")!;
        }

        public static string fenladex_cloud_releases(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_releases")!;
        }

        /// <summary>
        /// The remote_ methods return only the text stored under each key. No identifier, address
        /// or port value is read or produced here.
        /// </summary>
        public static string fenladex_cloud_remote_correlation_ids(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_remote_correlation_ids")!;
        }

        public static string fenladex_cloud_remote_ip_address(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_remote_ip_address")!;
        }

        public static string fenladex_cloud_remote_ip_port(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_remote_ip_port")!;
        }

        public static string fenladex_cloud_repeat_password(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_repeat_password")!;
        }

        /// <summary>
        /// The replicate_ variants differ only in their literal. No shared method takes a target as
        /// a parameter, so each further variant needs its own wrapper and key.
        /// </summary>
        public static string fenladex_cloud_replicate_data_database(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_replicate_data_database")!;
        }

        public static string fenladex_cloud_replicate_to_db(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_replicate_to_db")!;
        }

        public static string fenladex_cloud_replicate_to_postgre_sql(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_replicate_to_postgre_sql")!;
        }

        public static string fenladex_cloud_replicate_to_sql_server(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_replicate_to_sql_server")!;
        }

        /// <summary>
        /// The numbered report_security_incident keys 1 to 7 each have their own method, and the
        /// base key without a number is an eighth, separate entry. A caller wanting several of them
        /// calls each one in turn.
        /// </summary>
        public static string fenladex_cloud_report_security_incident(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident")!;
        }

        public static string fenladex_cloud_report_security_incident_1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident_1")!;
        }

        public static string fenladex_cloud_report_security_incident_2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident_2")!;
        }

        public static string fenladex_cloud_report_security_incident_3(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident_3")!;
        }

        public static string fenladex_cloud_report_security_incident_4(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident_4")!;
        }

        public static string fenladex_cloud_report_security_incident_5(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident_5")!;
        }

        public static string fenladex_cloud_report_security_incident_6(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident_6")!;
        }

        public static string fenladex_cloud_report_security_incident_7(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_report_security_incident_7")!;
        }

        public static string fenladex_cloud_request_change(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_request_change")!;
        }

        public static string fenladex_cloud_request_free_trial(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_request_free_trial")!;
        }

        /// <summary>
        /// request_id, request_id_par1 and request_id_tip are three lookups. Nothing here reads a
        /// request or its identifier; only the stored text comes back.
        /// </summary>
        public static string fenladex_cloud_request_id(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_request_id")!;
        }

        public static string fenladex_cloud_request_id_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_request_id_par1")!;
        }

        public static string fenladex_cloud_request_id_tip(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_request_id_tip")!;
        }

        /// <summary>
        /// The last two methods differ only in item versus page. requested_ sorts after every
        /// request_ key because '_' precedes 'e', which puts them at the end of this list.
        /// </summary>
        public static string fenladex_cloud_requested_item_unknown_dot(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_requested_item_unknown_dot")!;
        }

        public static string fenladex_cloud_requested_page_unknown_dot(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_cloud_requested_page_unknown_dot")!;
        }
    }
}
