/*
 * Gives each fixed text key a static method that returns whatever
 * TranslationsBase.GetTranslationOfKey yields for the owner, the execution options and that key.
 * No method keeps state or adds logic. Each passes both arguments on unchanged, and each key
 * literal is spelled exactly like its method name, so callers get names the compiler checks while
 * the lookup itself runs on strings. The methods are sorted by ordinal key order, from the
 * date_last keys to dh_h1. The compiler never compares a literal with its method name, so renaming
 * one without the other silently breaks the link between them.
 */
namespace Draritix.Cloud.Shared; 


using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Offers translations for default messages if not specified.
/// </summary>
public partial class DefaultCloudTranslations: DefaultTranslations
{
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_last_secret_generated" 
    /// </summary>
    public static string fenladex_cloud_date_last_secret_generated(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key literal repeats the method name exactly, and nothing enforces that match, so an
        // edit to one must be copied to the other or this accessor fetches a different entry.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_last_secret_generated");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_last_secret_reset" 
    /// </summary>
    public static string fenladex_cloud_date_last_secret_reset(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Sits after ..._generated because keys are in ordinal order, and at their first differing
        // letter g sorts before r.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_last_secret_reset");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_last_uss_login_utc" 
    /// </summary>
    public static string fenladex_cloud_date_last_uss_login_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The _utc key and its _tip sibling below are separate lookups, so a caller that needs
        // both texts makes two calls.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_last_uss_login_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_last_uss_login_utc_tip" 
    /// </summary>
    public static string fenladex_cloud_date_last_uss_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Only the trailing _tip separates this key from the one above; dropping or misspelling
        // that suffix would quietly resolve the sibling key instead.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_last_uss_login_utc_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_last_vt_login_utc" 
    /// </summary>
    public static string fenladex_cloud_date_last_vt_login_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // owner and executionOptions pass through untouched; whatever the lookup reads from them
        // is decided inside GetTranslationOfKey, not here.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_last_vt_login_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_last_vt_login_utc_tip" 
    /// </summary>
    public static string fenladex_cloud_date_last_vt_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The returned string is handed back as is, with no trimming, formatting or null check in
        // this accessor.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_last_vt_login_utc_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_login_end" 
    /// </summary>
    public static string fenladex_cloud_date_login_end(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Nothing is cached in this class, so each call performs a fresh GetTranslationOfKey
        // lookup and repeated calls cost one lookup each.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_login_end");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_login_end_utc" 
    /// </summary>
    public static string fenladex_cloud_date_login_end_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // login_end sorts before login_end_utc because a string that is the leading part of
        // another comes first in ordinal order; the same prefix rule puts plain keys ahead of
        // their suffixed forms throughout.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_login_end_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_login_end_utc_tip" 
    /// </summary>
    public static string fenladex_cloud_date_login_end_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Third of the login_end trio of plain, _utc and _utc_tip keys; each is its own key, and
        // none is built from another at run time.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_login_end_utc_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_login_start" 
    /// </summary>
    public static string fenladex_cloud_date_login_start(GlobalState owner, ExecutionOptions executionOptions)
    {
        // login_start follows all login_end keys because e sorts before s, so new login keys must
        // be placed by the same comparison.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_login_start");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_login_start_utc" 
    /// </summary>
    public static string fenladex_cloud_date_login_start_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The accessor is static, so no DefaultCloudTranslations instance is needed; the owner
        // argument carries the state the lookup receives.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_login_start_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_login_start_utc_tip" 
    /// </summary>
    public static string fenladex_cloud_date_login_start_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This body has no try block, so any exception thrown by GetTranslationOfKey reaches the
        // caller unchanged.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_login_start_utc_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_occurred" 
    /// </summary>
    public static string fenladex_cloud_date_occurred(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The bare occurred key comes before its suffixed variants, which run
        // occurred_server_local, occurred_utc and occurred_utc_tip.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_occurred");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_occurred_server_local" 
    /// </summary>
    public static string fenladex_cloud_date_occurred_server_local(GlobalState owner, ExecutionOptions executionOptions)
    {
        // server_local sorts before utc because s precedes u; it is a distinct key, not a
        // converted form of the _utc text.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_occurred_server_local");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_occurred_utc" 
    /// </summary>
    public static string fenladex_cloud_date_occurred_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Changing the key string here redirects only this accessor, because every other method
        // holds its own literal.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_occurred_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_occurred_utc_tip" 
    /// </summary>
    public static string fenladex_cloud_date_occurred_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Like the other _tip keys, this one is fetched on its own; this method never falls back
        // from the _tip key to the base key.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_occurred_utc_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_prolongation_first_utc" 
    /// </summary>
    public static string fenladex_cloud_date_prolongation_first_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The prolongation keys have no plain or _tip partner in this list, unlike the occurred
        // and login groups.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_prolongation_first_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_prolongation_last_utc" 
    /// </summary>
    public static string fenladex_cloud_date_prolongation_last_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // last sorts after first because l follows f, so the prolongation pair reads first, then
        // last.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_prolongation_last_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_range_introduction_accepted" 
    /// </summary>
    public static string fenladex_cloud_date_range_introduction_accepted(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Three introduction keys follow, ordered accepted, offered and rejected by their first
        // letters a, o and r.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_range_introduction_accepted");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_range_introduction_offered" 
    /// </summary>
    public static string fenladex_cloud_date_range_introduction_offered(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Middle of the introduction trio. The range keys come before the received keys because ra
        // sorts ahead of re.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_range_introduction_offered");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_range_introduction_rejected" 
    /// </summary>
    public static string fenladex_cloud_date_range_introduction_rejected(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Its literal differs from the two above only in its last word, so a copied accessor must
        // have that word changed in both the name and the string.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_range_introduction_rejected");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_received" 
    /// </summary>
    public static string fenladex_cloud_date_received(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Opens a group of six received keys: the bare key, then first, first_utc, last, last_utc
        // and finally utc.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_received");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_received_first" 
    /// </summary>
    public static string fenladex_cloud_date_received_first(GlobalState owner, ExecutionOptions executionOptions)
    {
        // first and first_utc are separate keys, and this code computes neither from the other.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_received_first");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_received_first_utc" 
    /// </summary>
    public static string fenladex_cloud_date_received_first_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A copied accessor needs both its method name and its literal updated; here both read
        // received_first_utc.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_received_first_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_received_last" 
    /// </summary>
    public static string fenladex_cloud_date_received_last(GlobalState owner, ExecutionOptions executionOptions)
    {
        // last follows first_utc because f precedes l, whatever suffix the earlier key carries.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_received_last");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_received_last_utc" 
    /// </summary>
    public static string fenladex_cloud_date_received_last_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // received_last_utc sorts before received_utc because l precedes u at the first character
        // where they differ.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_received_last_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_received_utc" 
    /// </summary>
    public static string fenladex_cloud_date_received_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Last of the received group: the plain _utc variant lands after the first and last
        // variants because u sorts after f and l.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_received_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_registered" 
    /// </summary>
    public static string fenladex_cloud_date_registered(GlobalState owner, ExecutionOptions executionOptions)
    {
        // registered precedes registration_utc because the two strings part at the seventh letter,
        // where e sorts before r.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_registered");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_registration_utc" 
    /// </summary>
    public static string fenladex_cloud_date_registration_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Only the _utc form of registration appears here; the neighbour above uses the different
        // word registered and is a separate lookup.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_registration_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_start" 
    /// </summary>
    public static string fenladex_cloud_date_start(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The start group has four keys in ordinal order: start, start_production,
        // start_production_utc and start_utc.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_start");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_start_production" 
    /// </summary>
    public static string fenladex_cloud_date_start_production(GlobalState owner, ExecutionOptions executionOptions)
    {
        // start_production comes before start_utc because p sorts ahead of u.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_start_production");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_start_production_utc" 
    /// </summary>
    public static string fenladex_cloud_date_start_production_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns only the text stored under this key; the method takes no date argument and
        // converts no date value.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_start_production_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_date_start_utc" 
    /// </summary>
    public static string fenladex_cloud_date_start_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Closes the date_ keys: date sorts before days because t precedes y, so the days keys
        // follow.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_date_start_utc");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_days_free_par1" 
    /// </summary>
    public static string fenladex_cloud_days_free_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The _par1 ending is part of the key and must be copied exactly; whatever the suffix, the
        // accessor passes no extra argument to the lookup.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_days_free_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_days_free_short_par1" 
    /// </summary>
    public static string fenladex_cloud_days_free_short_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // short_par1 is a separate key from par1, and the two are looked up independently even
        // though their names share most characters.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_days_free_short_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_db_url_not_allowed_hint_par1" 
    /// </summary>
    public static string fenladex_cloud_db_url_not_allowed_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The db_url keys come after days (a before b) and before dbe003, because the underscore
        // (0x5F) sorts before lowercase e.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_db_url_not_allowed_hint_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_db_url_not_allowed_par2" 
    /// </summary>
    public static string fenladex_cloud_db_url_not_allowed_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This key ends in par2 while its hint sibling above ends in par1, and each suffix is kept
        // verbatim in both the name and the literal.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_db_url_not_allowed_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_dbe003_hint" 
    /// </summary>
    public static string fenladex_cloud_dbe003_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        // dbe003_hint precedes dbe003_msg_par1 because h sorts before m.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dbe003_hint");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_dbe003_msg_par1" 
    /// </summary>
    public static string fenladex_cloud_dbe003_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each numbered code has a hint key and a msg key; they are two lookups, and this method
        // never returns one text combined from both.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dbe003_msg_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_dbe004_hint" 
    /// </summary>
    public static string fenladex_cloud_dbe004_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The dbe004 keys follow the dbe003 keys because the digit 4 sorts after 3 in the last
        // position.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dbe004_hint");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_dbe004_msg_par1" 
    /// </summary>
    public static string fenladex_cloud_dbe004_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Last of the numbered code keys. dear_par1 follows it because b sorts before e at the
        // second letter.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dbe004_msg_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_dear_par1" 
    /// </summary>
    public static string fenladex_cloud_dear_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // dear_par1 and dear_par2 differ only in their final digit; swapping the two literals
        // would swap the texts without any compile error.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dear_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_dear_par2" 
    /// </summary>
    public static string fenladex_cloud_dear_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Second of the dear pair; the string it passes to the lookup differs from the previous
        // method's by one character.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dear_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_deduplication_object_label" 
    /// </summary>
    public static string fenladex_cloud_deduplication_object_label(GlobalState owner, ExecutionOptions executionOptions)
    {
        // deduplication_object_label is the leading part of the next key, so the prefix rule lists
        // it first.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_deduplication_object_label");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_deduplication_object_label_duration_sec" 
    /// </summary>
    public static string fenladex_cloud_deduplication_object_label_duration_sec(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key is passed whole to the lookup, since no part of any key is assembled at run
        // time.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_deduplication_object_label_duration_sec");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_deepl" 
    /// </summary>
    public static string fenladex_cloud_deepl(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns the entry stored under this literal, and this method adds no text of its own
        // around it.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_deepl");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_definitions" 
    /// </summary>
    public static string fenladex_cloud_definitions(GlobalState owner, ExecutionOptions executionOptions)
    {
        // definitions sits between deepl and delegation because, at the third letter, e precedes f
        // and f precedes l.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_definitions");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delegation_par2" 
    /// </summary>
    public static string fenladex_cloud_delegation_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // delegation_par2 precedes delegation_return... because p sorts before r.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delegation_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delegation_return_to_own_organisation_par1" 
    /// </summary>
    public static string fenladex_cloud_delegation_return_to_own_organisation_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Long key names are never shortened: the whole identifier appears once as the method name
        // and once as the literal.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delegation_return_to_own_organisation_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delegations" 
    /// </summary>
    public static string fenladex_cloud_delegations(GlobalState owner, ExecutionOptions executionOptions)
    {
        // delegations comes after every delegation_ key because the underscore (0x5F) sorts before
        // s (0x73).
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delegations");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete" 
    /// </summary>
    public static string fenladex_cloud_delete(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The bare delete key starts a group of nine delete keys, seven of which end in _tip.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_application_module_tip" 
    /// </summary>
    public static string fenladex_cloud_delete_application_module_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // application_module_tip precedes application_tip because, after the shared application_
        // part, m sorts before t.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_application_module_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_application_tip" 
    /// </summary>
    public static string fenladex_cloud_delete_application_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The module variant above and this key are independent, so renaming or removing one
        // leaves the other's lookup intact.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_application_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_data_container_tip" 
    /// </summary>
    public static string fenladex_cloud_delete_data_container_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // data_container precedes database because the underscore after data sorts before b.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_data_container_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_database_tip" 
    /// </summary>
    public static string fenladex_cloud_delete_database_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each _tip accessor returns only the tip text; the matching label, where one exists,
        // needs its own call.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_database_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_delegation" 
    /// </summary>
    public static string fenladex_cloud_delete_delegation(GlobalState owner, ExecutionOptions executionOptions)
    {
        // One of only two delete keys without the _tip suffix; the other is the bare delete key.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_delegation");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_delegation_tip" 
    /// </summary>
    public static string fenladex_cloud_delete_delegation_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // delete_delegation_tip follows delete_delegation by the prefix rule, since the shorter
        // string is its leading part.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_delegation_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_organisation_tip" 
    /// </summary>
    public static string fenladex_cloud_delete_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Spelled organisation with an s. The literal must keep that exact spelling, because any
        // other spelling is a different key string.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_organisation_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delete_user_tip" 
    /// </summary>
    public static string fenladex_cloud_delete_user_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Last of the delete keys. delivery_method follows because dele sorts before deli, e
        // before i.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delete_user_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_delivery_method" 
    /// </summary>
    public static string fenladex_cloud_delivery_method(GlobalState owner, ExecutionOptions executionOptions)
    {
        // delivery precedes desc because l sorts before s at the third letter.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_delivery_method");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connect_with_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_connect_with_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // desc_connect_with comes before the desc_connector keys because the underscore after
        // connect sorts ahead of o.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connect_with_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_bridgedev_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_bridgedev_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Starts a run of seventeen desc_connector keys, all ending in par3 and sorted
        // alphabetically by their middle part.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_bridgedev_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_bus_server_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_bus_server_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // bus_server follows bridgedev because u sorts after r at the second letter.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_bus_server_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_claude_connector_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_claude_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Like every accessor here, it forwards owner first, then executionOptions, then the key,
        // in that fixed order.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_claude_connector_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_data_hub_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_data_hub_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The three data_ connector keys sort hub, loader, replicator by h, l and r.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_data_hub_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_data_loader_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_data_loader_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Middle of the data_ run; its literal differs from its neighbours only in the middle
        // word, so a copy edit must change that word in both places.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_data_loader_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_data_replicator_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_data_replicator_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Ends the data_ run. drive comes next because a precedes r after the shared d.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_data_replicator_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_drive_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_drive_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // drive precedes excel by first letter; nothing in the accessor depends on its position.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_drive_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_excel_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_excel_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The middle token is copied verbatim into the key and is not expanded or mapped before
        // the lookup.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_excel_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_powerautomate_connector_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_powerautomate_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // powerautomate precedes powershell because a sorts before s after the shared power
        // prefix.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_powerautomate_connector_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_powershell_connector_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_powershell_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Its signature matches every other accessor, so the method group converts to
        // Func<GlobalState, ExecutionOptions, string> wherever such a delegate is expected.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_powershell_connector_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_qlik_connector_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_qlik_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // qlik precedes query because l sorts before u at the second letter.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_qlik_connector_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_query_tool_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_query_tool_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // query_tool appears in both the connector and gen runs; the two keys differ in prefix and
        // suffix and are looked up separately.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_query_tool_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_runtimeb_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_runtimeb_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This connector key reads runtimeb, while the gen run below has runtime without the b;
        // each literal is its own key and is kept as it stands.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_runtimeb_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_sumatra_connector_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_sumatra_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // sumatra sorts between runtimeb and tableau by its first letter, s.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_sumatra_connector_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_tableau_connector_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_tableau_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // One of seven connector keys whose middle part ends in _connector, which gives names of
        // the form ..._connector_connector_par3.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_tableau_connector_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_visualstudio_connector_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_visualstudio_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // visualstudio precedes word because v sorts before w.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_visualstudio_connector_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_connector_word_par3" 
    /// </summary>
    public static string fenladex_cloud_desc_connector_word_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Last of the connector run. The desc_gen keys follow because connector sorts before gen,
        // c before g.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_connector_word_par3");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_bridgedev_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_bridgedev_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The desc_gen run also has seventeen keys, ending in par2 instead of par3. Its middle
        // parts match the connector run one for one, except that runtimeb there is runtime here.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_bridgedev_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_bus_server_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_bus_server_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The accessor only forwards: it never reads GlobalState or ExecutionOptions itself and
        // passes both to the lookup.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_bus_server_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_claude_connector_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_claude_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The par2 suffix here and par3 on its connector twin make these two different keys, even
        // though their middle parts match.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_claude_connector_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_data_hub_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_data_hub_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The gen run keeps the same hub, loader, replicator order for its data_ entries as the
        // connector run.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_data_hub_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_data_loader_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_data_loader_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each call returns a new lookup result, and nothing in this body stores the string for
        // later use.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_data_loader_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_data_replicator_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_data_replicator_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Closes the data_ entries in the gen run; drive follows by the same a-before-r comparison
        // as in the connector run.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_data_replicator_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_drive_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_drive_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This method adds no default of its own, so whatever GetTranslationOfKey returns for an
        // unknown key is what the caller gets.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_drive_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_excel_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_excel_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // excel follows drive and precedes powerautomate, the same position it holds in the
        // connector run.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_excel_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_powerautomate_connector_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_powerautomate_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The powerautomate and powershell entries differ only after power, so each literal must
        // be checked against its own method name.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_powerautomate_connector_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_powershell_connector_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_powershell_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns the gen text for powershell_connector; the connector-run text with the same
        // middle part comes from a separate method ending in par3.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_powershell_connector_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_qlik_connector_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_qlik_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // qlik keeps its place before query_tool by the second letter, l ahead of u.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_qlik_connector_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_query_tool_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_query_tool_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // query_tool sits just before runtime here, as it sits just before runtimeb in the
        // connector run.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_query_tool_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_runtime_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_runtime_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // runtime without a trailing b: this gen key uses the shorter spelling, so its middle part
        // is not the same string as the connector key's.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_runtime_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_sumatra_connector_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_sumatra_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // sumatra follows runtime because s sorts after r.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_sumatra_connector_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_tableau_connector_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_tableau_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // tableau follows sumatra by first letter, t after s.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_tableau_connector_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_visualstudio_connector_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_visualstudio_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // visualstudio is the second-last gen entry, and word closes the run.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_visualstudio_connector_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_desc_gen_word_par2" 
    /// </summary>
    public static string fenladex_cloud_desc_gen_word_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // After the desc_gen run comes the plain description key, because the underscore in desc_
        // sorts before the r in descr.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_desc_gen_word_par2");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_description" 
    /// </summary>
    public static string fenladex_cloud_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        // description has a _tip companion just below, and the two are independent lookups.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_description");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_description_tip" 
    /// </summary>
    public static string fenladex_cloud_description_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // description_tip follows description by the prefix rule.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_description_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_details" 
    /// </summary>
    public static string fenladex_cloud_details(GlobalState owner, ExecutionOptions executionOptions)
    {
        // details and details_par1 are two keys; the bare one is listed first because it is the
        // leading part of the other.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_details");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_details_par1" 
    /// </summary>
    public static string fenladex_cloud_details_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The par1 suffix belongs to the key string and is passed unaltered; only owner and
        // executionOptions go to the lookup with it.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_details_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_development" 
    /// </summary>
    public static string fenladex_cloud_development(GlobalState owner, ExecutionOptions executionOptions)
    {
        // development sorts before deviate because e precedes i at the fourth letter.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_development");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_deviate_redirect_uri_tip" 
    /// </summary>
    public static string fenladex_cloud_deviate_redirect_uri_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // deviate_redirect_uri_tip precedes deviating_redirect_uri because, after the shared
        // deviat, e sorts before i.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_deviate_redirect_uri_tip");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_deviating_redirect_uri" 
    /// </summary>
    public static string fenladex_cloud_deviating_redirect_uri(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Not a _tip key despite its neighbour; the similar stems deviate and deviating are two
        // different strings.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_deviating_redirect_uri");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_devices_par1" 
    /// </summary>
    public static string fenladex_cloud_devices_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // devices follows deviating because c sorts after a at the fifth letter.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_devices_par1");
    }
        
    /// <summary>
    /// GetTranslationOfKey of key "fenladex_cloud_dh_h1" 
    /// </summary>
    public static string fenladex_cloud_dh_h1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Last accessor, and the last key in ordinal order, since dh sorts after every de key; any
        // new key that sorts after it belongs below this method.
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dh_h1");
    }
    
}
