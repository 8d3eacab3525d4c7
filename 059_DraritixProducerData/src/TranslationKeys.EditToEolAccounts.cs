/*
 * Supplies part of the TranslationKeys class: a run of read-only string properties, each of which
 * gets its text by calling EmbeddedStringReader.ReadString with its own fixed integer key. The
 * properties cover tooltips for editing a service, labels for elements, encodings and debug
 * options, password and user name prompts, a long set of enter_valid messages, entity datasource
 * messages, and eol account labels. No getter here calls another getter or depends on the order in
 * which properties are read, so each access is one independent call. The integer keys rise
 * steadily from the first property in this part to the last.
 */
using System.Resources;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Principal;

using Draritix.Data;
using Accessors;



namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Has a getter and no setter, so callers can only read it. Each read calls ReadString
        /// again with 92335. Nothing in this part stores the result in a field, so this part holds
        /// no cached copy of the text. Every other property below follows the same shape and
        /// differs only in its name and key.
        /// </summary>
        public string fenladex_edit_service_default_user_name_supertip
        {
            // The integer literal is the only argument the getter passes, so it alone selects
            // which text comes back. The result is returned unchanged, null or not. There is no
            // try or catch, so any exception ReadString throws reaches whoever read the property.
            get { return EmbeddedStringReader.ReadString(92335); }
        }

        /// <summary>
        /// This property and the surrounding service supertip properties use separate keys, 92335
        /// through 93238. Changing one literal changes the text of that one property and leaves its
        /// neighbours alone.
        /// </summary>
        public string fenladex_edit_service_description_supertip
        {
            get { return EmbeddedStringReader.ReadString(92438); }
        }

        public string fenladex_edit_service_name_supertip
        {
            get { return EmbeddedStringReader.ReadString(92529); }
        }

        /// <summary>
        /// The auto, hidden and read_only password box properties are three separate members with
        /// keys 92606, 92709 and 92816. The getters choose nothing, so any logic that picks a
        /// variant for a box's state has to pick the property itself.
        /// </summary>
        public string fenladex_edit_service_password_box_auto_supertip
        {
            get { return EmbeddedStringReader.ReadString(92606); }
        }

        public string fenladex_edit_service_password_box_hidden_supertip
        {
            get { return EmbeddedStringReader.ReadString(92709); }
        }

        public string fenladex_edit_service_password_box_read_only_supertip
        {
            get { return EmbeddedStringReader.ReadString(92816); }
        }

        public string fenladex_edit_service_sorting_order_supertip
        {
            get { return EmbeddedStringReader.ReadString(92929); }
        }

        /// <summary>
        /// Mirrors the three password box variants for the user name box, with keys 93024, 93129
        /// and 93238. The two sets share no key, so the user name text and the password text can
        /// differ.
        /// </summary>
        public string fenladex_edit_service_user_name_box_auto_supertip
        {
            get { return EmbeddedStringReader.ReadString(93024); }
        }

        public string fenladex_edit_service_user_name_box_hidden_supertip
        {
            get { return EmbeddedStringReader.ReadString(93129); }
        }

        public string fenladex_edit_service_user_name_box_read_only_supertip
        {
            get { return EmbeddedStringReader.ReadString(93238); }
        }

        /// <summary>
        /// Uses key 93353, the next key after the service supertip run ends at 93238.
        /// </summary>
        public string fenladex_edit_value_form
        {
            get { return EmbeddedStringReader.ReadString(93353); }
        }

        /// <summary>
        /// The singular and plural labels are separate properties with keys 93408 and 93447. The
        /// getters do no pluralising, so a caller that shows a count has to choose between
        /// fenladex_element and fenladex_elements itself.
        /// </summary>
        public string fenladex_element
        {
            get { return EmbeddedStringReader.ReadString(93408); }
        }

        public string fenladex_elements
        {
            get { return EmbeddedStringReader.ReadString(93447); }
        }

        /// <summary>
        /// Has a key of its own, 93488, and does not reuse the fenladex_elements key 93447, so its
        /// text is looked up separately.
        /// </summary>
        public string fenladex_elements_publish_workbook
        {
            get { return EmbeddedStringReader.ReadString(93488); }
        }

        public string fenladex_ellipsis
        {
            get { return EmbeddedStringReader.ReadString(93563); }
        }

        public string fenladex_empty_string
        {
            get { return EmbeddedStringReader.ReadString(93604); }
        }

        /// <summary>
        /// fenladex_enabled and the three enable_ options that follow, at 93692, 93759 and 93818,
        /// are four distinct lookups. Reading one never triggers a read of another.
        /// </summary>
        public string fenladex_enabled
        {
            get { return EmbeddedStringReader.ReadString(93653); }
        }

        public string fenladex_enable_debug_formulas
        {
            get { return EmbeddedStringReader.ReadString(93692); }
        }

        public string fenladex_enable_debug_mode
        {
            get { return EmbeddedStringReader.ReadString(93759); }
        }

        public string fenladex_enable_detailed_logging
        {
            get { return EmbeddedStringReader.ReadString(93818); }
        }

        /// <summary>
        /// fenladex_encoding, fenladex_encodings and fenladex_encoding_supertip resolve through
        /// keys 93889, 93930 and 93973. The supertip is a separate entry and is not built from the
        /// label.
        /// </summary>
        public string fenladex_encoding
        {
            get { return EmbeddedStringReader.ReadString(93889); }
        }

        public string fenladex_encodings
        {
            get { return EmbeddedStringReader.ReadString(93930); }
        }

        public string fenladex_encoding_supertip
        {
            get { return EmbeddedStringReader.ReadString(93973); }
        }

        /// <summary>
        /// Uses key 94032. As with every property here, the literal in the getter is the only link
        /// between the name and its text.
        /// </summary>
        public string fenladex_end_user_device
        {
            get { return EmbeddedStringReader.ReadString(94032); }
        }

        public string fenladex_english
        {
            get { return EmbeddedStringReader.ReadString(94087); }
        }

        /// <summary>
        /// The password prompts for central model, document, model and service use keys 94126,
        /// 94207, 94278 and 94343. Each prompt is a separate property, so a dialog has to read the
        /// one that fits its context.
        /// </summary>
        public string fenladex_enter_central_model_password
        {
            get { return EmbeddedStringReader.ReadString(94126); }
        }

        public string fenladex_enter_document_password
        {
            get { return EmbeddedStringReader.ReadString(94207); }
        }

        public string fenladex_enter_model_password
        {
            get { return EmbeddedStringReader.ReadString(94278); }
        }

        public string fenladex_enter_password_for_service
        {
            get { return EmbeddedStringReader.ReadString(94343); }
        }

        /// <summary>
        /// Pairs with fenladex_enter_password_for_service at 94343 but reads its own key, 94420.
        /// The user name and password prompts for a service are therefore independent texts.
        /// </summary>
        public string fenladex_enter_user_name_for_service
        {
            get { return EmbeddedStringReader.ReadString(94420); }
        }

        /// <summary>
        /// Starts the enter_valid run, which ends with fenladex_enter_valid_wui_r at key 100188.
        /// Many codes come in two forms, with and without an _r suffix, and each form is its own
        /// property with its own key. For example, fenladex_enter_valid_apn reads 94617 and
        /// fenladex_enter_valid_apn_r reads 94672.
        /// </summary>
        public string fenladex_enter_valid_acn_r
        {
            get { return EmbeddedStringReader.ReadString(94499); }
        }

        public string fenladex_enter_valid_acy_r
        {
            get { return EmbeddedStringReader.ReadString(94558); }
        }

        public string fenladex_enter_valid_apn
        {
            get { return EmbeddedStringReader.ReadString(94617); }
        }

        public string fenladex_enter_valid_apn_r
        {
            get { return EmbeddedStringReader.ReadString(94672); }
        }

        public string fenladex_enter_valid_are
        {
            get { return EmbeddedStringReader.ReadString(94731); }
        }

        public string fenladex_enter_valid_cbk_r
        {
            get { return EmbeddedStringReader.ReadString(94786); }
        }

        /// <summary>
        /// fenladex_enter_valid_cde at 94845 and fenladex_enter_valid_cde_r at 94900 are the plain
        /// and _r forms of one code. Reading one never substitutes the other.
        /// </summary>
        public string fenladex_enter_valid_cde
        {
            get { return EmbeddedStringReader.ReadString(94845); }
        }

        public string fenladex_enter_valid_cde_r
        {
            get { return EmbeddedStringReader.ReadString(94900); }
        }

        public string fenladex_enter_valid_cln_r
        {
            get { return EmbeddedStringReader.ReadString(94959); }
        }

        public string fenladex_enter_valid_csg
        {
            get { return EmbeddedStringReader.ReadString(95018); }
        }

        public string fenladex_enter_valid_cte_r
        {
            get { return EmbeddedStringReader.ReadString(95073); }
        }

        public string fenladex_enter_valid_cve
        {
            get { return EmbeddedStringReader.ReadString(95132); }
        }

        public string fenladex_enter_valid_cve_r
        {
            get { return EmbeddedStringReader.ReadString(95187); }
        }

        public string fenladex_enter_valid_dae_r
        {
            get { return EmbeddedStringReader.ReadString(95246); }
        }

        /// <summary>
        /// Some codes appear only in the plain form, as here at 95305, and others appear only with
        /// _r. A caller must not assume that both forms exist for every code.
        /// </summary>
        public string fenladex_enter_valid_dal
        {
            get { return EmbeddedStringReader.ReadString(95305); }
        }

        public string fenladex_enter_valid_dcg_r
        {
            get { return EmbeddedStringReader.ReadString(95360); }
        }

        public string fenladex_enter_valid_din_r
        {
            get { return EmbeddedStringReader.ReadString(95419); }
        }

        public string fenladex_enter_valid_dix_r
        {
            get { return EmbeddedStringReader.ReadString(95478); }
        }

        public string fenladex_enter_valid_dmg
        {
            get { return EmbeddedStringReader.ReadString(95537); }
        }

        public string fenladex_enter_valid_dml_r
        {
            get { return EmbeddedStringReader.ReadString(95592); }
        }

        public string fenladex_enter_valid_dpe_r
        {
            get { return EmbeddedStringReader.ReadString(95651); }
        }

        public string fenladex_enter_valid_drt_r
        {
            get { return EmbeddedStringReader.ReadString(95710); }
        }

        public string fenladex_enter_valid_drw
        {
            get { return EmbeddedStringReader.ReadString(95769); }
        }

        public string fenladex_enter_valid_dst
        {
            get { return EmbeddedStringReader.ReadString(95824); }
        }

        public string fenladex_enter_valid_dte_r
        {
            get { return EmbeddedStringReader.ReadString(95879); }
        }

        public string fenladex_enter_valid_dtn_r
        {
            get { return EmbeddedStringReader.ReadString(95938); }
        }

        public string fenladex_enter_valid_dvt_r
        {
            get { return EmbeddedStringReader.ReadString(95997); }
        }

        public string fenladex_enter_valid_dvw_r
        {
            get { return EmbeddedStringReader.ReadString(96056); }
        }

        /// <summary>
        /// fenladex_enter_valid_ftn at 96115 and fenladex_enter_valid_ftn_r at 96170 follow the
        /// same pairing. fenladex_enter_valid_ftw_r, which comes next, has no plain form in this
        /// part.
        /// </summary>
        public string fenladex_enter_valid_ftn
        {
            get { return EmbeddedStringReader.ReadString(96115); }
        }

        public string fenladex_enter_valid_ftn_r
        {
            get { return EmbeddedStringReader.ReadString(96170); }
        }

        public string fenladex_enter_valid_ftw_r
        {
            get { return EmbeddedStringReader.ReadString(96229); }
        }

        public string fenladex_enter_valid_gcn_r
        {
            get { return EmbeddedStringReader.ReadString(96288); }
        }

        public string fenladex_enter_valid_gsy
        {
            get { return EmbeddedStringReader.ReadString(96347); }
        }

        public string fenladex_enter_valid_gtm
        {
            get { return EmbeddedStringReader.ReadString(96402); }
        }

        public string fenladex_enter_valid_ian
        {
            get { return EmbeddedStringReader.ReadString(96457); }
        }

        public string fenladex_enter_valid_icn
        {
            get { return EmbeddedStringReader.ReadString(96512); }
        }

        public string fenladex_enter_valid_idx
        {
            get { return EmbeddedStringReader.ReadString(96567); }
        }

        public string fenladex_enter_valid_ior_r
        {
            get { return EmbeddedStringReader.ReadString(96622); }
        }

        public string fenladex_enter_valid_ipn
        {
            get { return EmbeddedStringReader.ReadString(96681); }
        }

        public string fenladex_enter_valid_iqv_r
        {
            get { return EmbeddedStringReader.ReadString(96736); }
        }

        public string fenladex_enter_valid_isn_r
        {
            get { return EmbeddedStringReader.ReadString(96795); }
        }

        public string fenladex_enter_valid_lat
        {
            get { return EmbeddedStringReader.ReadString(96854); }
        }

        public string fenladex_enter_valid_lay
        {
            get { return EmbeddedStringReader.ReadString(96909); }
        }

        public string fenladex_enter_valid_lce
        {
            get { return EmbeddedStringReader.ReadString(96964); }
        }

        public string fenladex_enter_valid_lde
        {
            get { return EmbeddedStringReader.ReadString(97019); }
        }

        public string fenladex_enter_valid_ldy
        {
            get { return EmbeddedStringReader.ReadString(97074); }
        }

        public string fenladex_enter_valid_ley
        {
            get { return EmbeddedStringReader.ReadString(97129); }
        }

        /// <summary>
        /// fenladex_enter_valid_lge, fenladex_enter_valid_lge_r and fenladex_enter_valid_lgg differ
        /// by only a letter or a suffix, yet they read 97184, 97239 and 97298. If a neighbouring
        /// getter is copied to make a new property and its literal is left unchanged, both
        /// properties return the same text.
        /// </summary>
        public string fenladex_enter_valid_lge
        {
            get { return EmbeddedStringReader.ReadString(97184); }
        }

        public string fenladex_enter_valid_lge_r
        {
            get { return EmbeddedStringReader.ReadString(97239); }
        }

        public string fenladex_enter_valid_lgg
        {
            get { return EmbeddedStringReader.ReadString(97298); }
        }

        public string fenladex_enter_valid_mde
        {
            get { return EmbeddedStringReader.ReadString(97353); }
        }

        public string fenladex_enter_valid_mde_r
        {
            get { return EmbeddedStringReader.ReadString(97408); }
        }

        public string fenladex_enter_valid_mle
        {
            get { return EmbeddedStringReader.ReadString(97467); }
        }

        public string fenladex_enter_valid_mle_r
        {
            get { return EmbeddedStringReader.ReadString(97522); }
        }

        public string fenladex_enter_valid_mte_r
        {
            get { return EmbeddedStringReader.ReadString(97581); }
        }

        public string fenladex_enter_valid_mtw_r
        {
            get { return EmbeddedStringReader.ReadString(97640); }
        }

        public string fenladex_enter_valid_mve
        {
            get { return EmbeddedStringReader.ReadString(97699); }
        }

        public string fenladex_enter_valid_nkn
        {
            get { return EmbeddedStringReader.ReadString(97754); }
        }

        /// <summary>
        /// Sits inside the enter_valid run, carries a full-word name instead of a three-letter
        /// code, and has no _r partner. Its key, 97809, still falls in order between
        /// fenladex_enter_valid_nkn at 97754 and fenladex_enter_valid_ocm_r at 97888.
        /// </summary>
        public string fenladex_enter_valid_object_template
        {
            get { return EmbeddedStringReader.ReadString(97809); }
        }

        public string fenladex_enter_valid_ocm_r
        {
            get { return EmbeddedStringReader.ReadString(97888); }
        }

        public string fenladex_enter_valid_ode_r
        {
            get { return EmbeddedStringReader.ReadString(97947); }
        }

        public string fenladex_enter_valid_ojt_r
        {
            get { return EmbeddedStringReader.ReadString(98006); }
        }

        public string fenladex_enter_valid_oon_r
        {
            get { return EmbeddedStringReader.ReadString(98065); }
        }

        public string fenladex_enter_valid_ote_r
        {
            get { return EmbeddedStringReader.ReadString(98124); }
        }

        public string fenladex_enter_valid_ove_r
        {
            get { return EmbeddedStringReader.ReadString(98183); }
        }

        public string fenladex_enter_valid_pld_r
        {
            get { return EmbeddedStringReader.ReadString(98242); }
        }

        public string fenladex_enter_valid_rct
        {
            get { return EmbeddedStringReader.ReadString(98301); }
        }

        public string fenladex_enter_valid_rct_r
        {
            get { return EmbeddedStringReader.ReadString(98356); }
        }

        public string fenladex_enter_valid_rfn
        {
            get { return EmbeddedStringReader.ReadString(98415); }
        }

        public string fenladex_enter_valid_rfn_r
        {
            get { return EmbeddedStringReader.ReadString(98470); }
        }

        public string fenladex_enter_valid_rle
        {
            get { return EmbeddedStringReader.ReadString(98529); }
        }

        public string fenladex_enter_valid_rle_r
        {
            get { return EmbeddedStringReader.ReadString(98584); }
        }

        public string fenladex_enter_valid_sbw_r
        {
            get { return EmbeddedStringReader.ReadString(98643); }
        }

        public string fenladex_enter_valid_spe
        {
            get { return EmbeddedStringReader.ReadString(98702); }
        }

        public string fenladex_enter_valid_ste_r
        {
            get { return EmbeddedStringReader.ReadString(98757); }
        }

        /// <summary>
        /// fenladex_enter_valid_stg at 98816 and fenladex_enter_valid_stg_r at 98871 are separate
        /// lookups. As in the rest of the run, the getter passes the number and nothing else.
        /// </summary>
        public string fenladex_enter_valid_stg
        {
            get { return EmbeddedStringReader.ReadString(98816); }
        }

        public string fenladex_enter_valid_stg_r
        {
            get { return EmbeddedStringReader.ReadString(98871); }
        }

        public string fenladex_enter_valid_tan
        {
            get { return EmbeddedStringReader.ReadString(98930); }
        }

        public string fenladex_enter_valid_tbe
        {
            get { return EmbeddedStringReader.ReadString(98985); }
        }

        public string fenladex_enter_valid_tbe_r
        {
            get { return EmbeddedStringReader.ReadString(99040); }
        }

        public string fenladex_enter_valid_tcn
        {
            get { return EmbeddedStringReader.ReadString(99099); }
        }

        public string fenladex_enter_valid_tcn_r
        {
            get { return EmbeddedStringReader.ReadString(99154); }
        }

        public string fenladex_enter_valid_tfk_r
        {
            get { return EmbeddedStringReader.ReadString(99213); }
        }

        public string fenladex_enter_valid_tln
        {
            get { return EmbeddedStringReader.ReadString(99272); }
        }

        public string fenladex_enter_valid_tln_r
        {
            get { return EmbeddedStringReader.ReadString(99327); }
        }

        public string fenladex_enter_valid_tlp_r
        {
            get { return EmbeddedStringReader.ReadString(99386); }
        }

        public string fenladex_enter_valid_tvw_r
        {
            get { return EmbeddedStringReader.ReadString(99445); }
        }

        public string fenladex_enter_valid_ure
        {
            get { return EmbeddedStringReader.ReadString(99504); }
        }

        public string fenladex_enter_valid_ure_r
        {
            get { return EmbeddedStringReader.ReadString(99559); }
        }

        public string fenladex_enter_valid_usp_r
        {
            get { return EmbeddedStringReader.ReadString(99618); }
        }

        public string fenladex_enter_valid_usr
        {
            get { return EmbeddedStringReader.ReadString(99677); }
        }

        public string fenladex_enter_valid_usr_r
        {
            get { return EmbeddedStringReader.ReadString(99732); }
        }

        public string fenladex_enter_valid_vas_r
        {
            get { return EmbeddedStringReader.ReadString(99791); }
        }

        public string fenladex_enter_valid_vcn
        {
            get { return EmbeddedStringReader.ReadString(99850); }
        }

        public string fenladex_enter_valid_vet
        {
            get { return EmbeddedStringReader.ReadString(99905); }
        }

        public string fenladex_enter_valid_viw
        {
            get { return EmbeddedStringReader.ReadString(99960); }
        }

        /// <summary>
        /// The keys pass 100000 here, at 100015. Every key in this part still fits easily in a
        /// 32-bit int, so the literals need no special suffix.
        /// </summary>
        public string fenladex_enter_valid_viw_r
        {
            get { return EmbeddedStringReader.ReadString(100015); }
        }

        public string fenladex_enter_valid_vrn_r
        {
            get { return EmbeddedStringReader.ReadString(100074); }
        }

        public string fenladex_enter_valid_wce
        {
            get { return EmbeddedStringReader.ReadString(100133); }
        }

        public string fenladex_enter_valid_wui_r
        {
            get { return EmbeddedStringReader.ReadString(100188); }
        }

        /// <summary>
        /// Uses key 100247 and comes right after the enter_valid run. It is an ordinary lookup with
        /// no parameter, so any value the text refers to has to be supplied by whoever formats it.
        /// </summary>
        public string fenladex_enter_value_for_parameter
        {
            get { return EmbeddedStringReader.ReadString(100247); }
        }

        public string fenladex_enter_your_connection_data
        {
            get { return EmbeddedStringReader.ReadString(100322); }
        }

        /// <summary>
        /// The four entity_datasource_not_converted properties end in lb, db, eb and sb and read
        /// 100399, 100526, 100645 and 100764. Each is a distinct member, so a caller has to choose
        /// the matching suffix itself.
        /// </summary>
        public string fenladex_entity_datasource_not_converted_to_collection_on_lb
        {
            get { return EmbeddedStringReader.ReadString(100399); }
        }

        public string fenladex_entity_datasource_not_converted_to_entity_on_db
        {
            get { return EmbeddedStringReader.ReadString(100526); }
        }

        public string fenladex_entity_datasource_not_converted_to_entity_on_eb
        {
            get { return EmbeddedStringReader.ReadString(100645); }
        }

        public string fenladex_entity_datasource_not_converted_to_entity_on_sb
        {
            get { return EmbeddedStringReader.ReadString(100764); }
        }

        public string fenladex_environment_variable
        {
            get { return EmbeddedStringReader.ReadString(100883); }
        }

        /// <summary>
        /// The eol account properties start here, with fenladex_eol_account at 100948, and continue
        /// to the end of this part. Like the element labels, singular and plural forms such as
        /// payable and payables are separate properties, not one property with a count.
        /// </summary>
        public string fenladex_eol_account
        {
            get { return EmbeddedStringReader.ReadString(100948); }
        }

        public string fenladex_eol_account_payable
        {
            get { return EmbeddedStringReader.ReadString(100995); }
        }

        public string fenladex_eol_account_payables
        {
            get { return EmbeddedStringReader.ReadString(101058); }
        }

        public string fenladex_eol_account_receivable
        {
            get { return EmbeddedStringReader.ReadString(101123); }
        }

        public string fenladex_eol_account_receivables
        {
            get { return EmbeddedStringReader.ReadString(101192); }
        }

        /// <summary>
        /// fenladex_eol_accounts at 101263 is the plural label. The eol_accounts_ field labels that
        /// follow each read their own key, from 101312 up to 102208.
        /// </summary>
        public string fenladex_eol_accounts
        {
            get { return EmbeddedStringReader.ReadString(101263); }
        }

        public string fenladex_eol_accounts_accountant
        {
            get { return EmbeddedStringReader.ReadString(101312); }
        }

        public string fenladex_eol_accounts_account_manager
        {
            get { return EmbeddedStringReader.ReadString(101383); }
        }

        public string fenladex_eol_accounts_address
        {
            get { return EmbeddedStringReader.ReadString(101464); }
        }

        public string fenladex_eol_accounts_bank_account
        {
            get { return EmbeddedStringReader.ReadString(101529); }
        }

        public string fenladex_eol_accounts_business_type
        {
            get { return EmbeddedStringReader.ReadString(101604); }
        }

        public string fenladex_eol_accounts_can_drop_ship
        {
            get { return EmbeddedStringReader.ReadString(101681); }
        }

        public string fenladex_eol_accounts_chamber_of_commerce
        {
            get { return EmbeddedStringReader.ReadString(101758); }
        }

        public string fenladex_eol_accounts_classification
        {
            get { return EmbeddedStringReader.ReadString(101847); }
        }

        public string fenladex_eol_accounts_code
        {
            get { return EmbeddedStringReader.ReadString(101926); }
        }

        /// <summary>
        /// fenladex_eol_accounts_code_at_supplier at 101985 is separate from
        /// fenladex_eol_accounts_code at 101926. Sharing a name prefix does not make one text
        /// derive from the other.
        /// </summary>
        public string fenladex_eol_accounts_code_at_supplier
        {
            get { return EmbeddedStringReader.ReadString(101985); }
        }

        public string fenladex_eol_accounts_company_size
        {
            get { return EmbeddedStringReader.ReadString(102068); }
        }

        public string fenladex_eol_accounts_contact
        {
            get { return EmbeddedStringReader.ReadString(102143); }
        }

        /// <summary>
        /// The last property in this part, with the highest key here, 102208. The class is partial,
        /// so the other parts share its set of member names, and a property with this name anywhere
        /// else in the class would not compile. If ITranslationKeys declares this member, renaming
        /// it here must be matched there.
        /// </summary>
        public string fenladex_eol_accounts_cost_revenue_direct_allowed
        {
            get { return EmbeddedStringReader.ReadString(102208); }
        }
    }
}
