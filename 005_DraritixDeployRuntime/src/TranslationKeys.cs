/*
 * Defines a single static class of public string constants, one per key, so other code can name a
 * key through a compiler-checked field instead of typing the raw text. The value of each constant
 * spells out its own field name exactly, so nameof on a field and the field's value give the same
 * string. Because the fields are const, the compiler copies their values into every assembly that
 * uses them, and a change here reaches those callers only when they are recompiled. The class
 * holds no state, has no methods and needs no setup or call order.
 */
namespace Draritix.Deploy.Runtime;

/// <summary>
/// A static class can't be instantiated or inherited, so the only way in is a qualified field such
/// as TranslationKeys.fenladex_msi_wixuiok. Every field begins with fenladex_msi_, is all lowercase
/// and has no duplicate name, so no two fields share a value either. A lookup that takes a value
/// back to its field therefore always finds exactly one field. The fields are compile-time
/// constants, so they can appear in switch case labels, attribute arguments and other constant
/// expressions, and they can never be null.
/// </summary>
static public class TranslationKeys
{
    /// <summary>
    /// Keys with the fenladex_msi_action_ infix run from here to the last action-named key further
    /// down. Each value is a plain literal with no formatting or concatenation, so comparing it
    /// with == or string.Equals without options is ordinal and case-sensitive. A caller string such
    /// as "fenladex_msi_action_AppSearch" would not equal this constant. Keep new keys lowercase to
    /// match the rest of the class.
    /// </summary>
    public const string fenladex_msi_action_appsearch = "fenladex_msi_action_appsearch";
    public const string fenladex_msi_action_cancelrequesthandler = "fenladex_msi_action_cancelrequesthandler";
    /// <summary>
    /// The names in this block are copied letter for letter into their values, including runs such
    /// as vstorinstalledca. If a name is shortened or reworded, the value has to change with it, or
    /// the rule that each value equals its field name stops holding for that field.
    /// </summary>
    public const string fenladex_msi_action_checkvstorinstalledca = "fenladex_msi_action_checkvstorinstalledca";
    public const string fenladex_msi_action_costfinalize = "fenladex_msi_action_costfinalize";
    public const string fenladex_msi_action_costinitialize = "fenladex_msi_action_costinitialize";
    public const string fenladex_msi_action_createfolders = "fenladex_msi_action_createfolders";
    public const string fenladex_msi_action_createshortcuts = "fenladex_msi_action_createshortcuts";
    public const string fenladex_msi_action_filecost = "fenladex_msi_action_filecost";
    public const string fenladex_msi_action_findrelatedproducts = "fenladex_msi_action_findrelatedproducts";
    public const string fenladex_msi_action_generatescript = "fenladex_msi_action_generatescript";
    /// <summary>
    /// Here install, installfiles, installfinalize, installinitialize and installvalidate are five
    /// separate keys. One is a prefix of the others, but nothing in this class derives one from
    /// another. Code that builds keys by appending text to fenladex_msi_action_install gets plain
    /// strings and no compiler check, unlike a code path that uses these fields directly.
    /// </summary>
    public const string fenladex_msi_action_install = "fenladex_msi_action_install";
    public const string fenladex_msi_action_installfiles = "fenladex_msi_action_installfiles";
    public const string fenladex_msi_action_installfinalize = "fenladex_msi_action_installfinalize";
    public const string fenladex_msi_action_installinitialize = "fenladex_msi_action_installinitialize";
    public const string fenladex_msi_action_installvalidate = "fenladex_msi_action_installvalidate";
    public const string fenladex_msi_action_launchconditions = "fenladex_msi_action_launchconditions";
    /// <summary>
    /// maintaindbprovidersbifca and maintainiiidbifca each have a matching _props key further down
    /// under the set_ infix. Renaming one of these action keys without the matching set_ key would
    /// leave the two spellings out of step. The compiler can't catch that, because each constant
    /// stands alone.
    /// </summary>
    public const string fenladex_msi_action_maintaindbprovidersbifca = "fenladex_msi_action_maintaindbprovidersbifca";
    public const string fenladex_msi_action_maintainiiidbifca = "fenladex_msi_action_maintainiiidbifca";
    public const string fenladex_msi_action_msipublishassemblies = "fenladex_msi_action_msipublishassemblies";
    /// <summary>
    /// These three keys share the netfx prefix and differ only in their endings, commitinstall,
    /// commituninstall and schedulenativeimage. Ordinal order puts commitinstall before
    /// commituninstall, since the letter i comes before u. Any code that matches on a prefix such
    /// as fenladex_msi_action_netfx would get all three.
    /// </summary>
    public const string fenladex_msi_action_netfxexecutenativeimagecommitinstall = "fenladex_msi_action_netfxexecutenativeimagecommitinstall";
    public const string fenladex_msi_action_netfxexecutenativeimagecommituninstall = "fenladex_msi_action_netfxexecutenativeimagecommituninstall";
    public const string fenladex_msi_action_netfxschedulenativeimage = "fenladex_msi_action_netfxschedulenativeimage";
    public const string fenladex_msi_action_processcomponents = "fenladex_msi_action_processcomponents";
    public const string fenladex_msi_action_publishfeatures = "fenladex_msi_action_publishfeatures";
    public const string fenladex_msi_action_publishproduct = "fenladex_msi_action_publishproduct";
    public const string fenladex_msi_action_registerproduct = "fenladex_msi_action_registerproduct";
    public const string fenladex_msi_action_registeruser = "fenladex_msi_action_registeruser";
    /// <summary>
    /// registervstoaddinca is an action key. The similar registervstoaddinca_props and
    /// unregistervstoaddinca_props are set_ keys, so no action key in this block is spelled
    /// unregistervstoaddinca. A caller that needs one must use a name that exists here, or the
    /// field reference won't compile.
    /// </summary>
    public const string fenladex_msi_action_registervstoaddinca = "fenladex_msi_action_registervstoaddinca";
    public const string fenladex_msi_action_removeexistingproducts = "fenladex_msi_action_removeexistingproducts";
    public const string fenladex_msi_action_removefiles = "fenladex_msi_action_removefiles";
    public const string fenladex_msi_action_removefolders = "fenladex_msi_action_removefolders";
    public const string fenladex_msi_action_removeregistryvalues = "fenladex_msi_action_removeregistryvalues";
    public const string fenladex_msi_action_removeshortcuts = "fenladex_msi_action_removeshortcuts";
    public const string fenladex_msi_action_rollbackcleanup = "fenladex_msi_action_rollbackcleanup";
    /// <summary>
    /// The "set_" entries are separate keys from the action names they resemble. For example,
    /// fenladex_msi_action_set_maintainiiidbifca_props and fenladex_msi_action_maintainiiidbifca are
    /// different strings, and renaming one does not rename the other.
    /// </summary>
    public const string fenladex_msi_action_set_adonetproviderinvariantname = "fenladex_msi_action_set_adonetproviderinvariantname";
    /// <summary>
    /// Most set_ keys end in a single word, and four end in _props. Under ordinal comparison the
    /// underscore sorts before lowercase letters, so in set_cancelrequesthandler_props the _props
    /// ending doesn't change where the key falls among set_ keys starting with c. Keys starting
    /// with the same words sort by the first character where they differ.
    /// </summary>
    public const string fenladex_msi_action_set_arpinstalllocation = "fenladex_msi_action_set_arpinstalllocation";
    public const string fenladex_msi_action_set_cancelrequesthandler_props = "fenladex_msi_action_set_cancelrequesthandler_props";
    public const string fenladex_msi_action_set_companyname = "fenladex_msi_action_set_companyname";
    public const string fenladex_msi_action_set_maintaindbprovidersbifca_props = "fenladex_msi_action_set_maintaindbprovidersbifca_props";
    public const string fenladex_msi_action_set_maintainiiidbifca_props = "fenladex_msi_action_set_maintainiiidbifca_props";
    public const string fenladex_msi_action_set_productnamewithoutmarks = "fenladex_msi_action_set_productnamewithoutmarks";
    public const string fenladex_msi_action_set_registervstoaddinca_props = "fenladex_msi_action_set_registervstoaddinca_props";
    public const string fenladex_msi_action_set_unregistervstoaddinca_props = "fenladex_msi_action_set_unregistervstoaddinca_props";
    public const string fenladex_msi_action_set_version3elements = "fenladex_msi_action_set_version3elements";
    /// <summary>
    /// The four set_vsto_ keys share a longer prefix and are listed together: description,
    /// friendlyname, manifestfile and officeproduct, in ordinal order. Their values carry the same
    /// underscores as their names. For example, fenladex_msi_action_set_vsto_description has an
    /// underscore between vsto and description, and a spelling without it would not match.
    /// </summary>
    public const string fenladex_msi_action_set_vsto_description = "fenladex_msi_action_set_vsto_description";
    public const string fenladex_msi_action_set_vsto_friendlyname = "fenladex_msi_action_set_vsto_friendlyname";
    public const string fenladex_msi_action_set_vsto_manifestfile = "fenladex_msi_action_set_vsto_manifestfile";
    public const string fenladex_msi_action_set_vsto_officeproduct = "fenladex_msi_action_set_vsto_officeproduct";
    /// <summary>
    /// set_wixsharp_afterinstall_action_props here and wixsharp_afterinstall_action a few fields
    /// below are distinct constants whose values differ by the set_ infix and the _props suffix.
    /// setnonelevateduseraction on the next line has no underscore after set. So it is not part of
    /// the set_ family in the layout this class uses, and a search for "set_" would miss it.
    /// </summary>
    public const string fenladex_msi_action_set_wixsharp_afterinstall_action_props = "fenladex_msi_action_set_wixsharp_afterinstall_action_props";
    public const string fenladex_msi_action_setnonelevateduseraction = "fenladex_msi_action_setnonelevateduseraction";
    public const string fenladex_msi_action_shutdownapplications = "fenladex_msi_action_shutdownapplications";
    public const string fenladex_msi_action_unpublishfeatures = "fenladex_msi_action_unpublishfeatures";
    public const string fenladex_msi_action_validateproductid = "fenladex_msi_action_validateproductid";
    /// <summary>
    /// The four wixsharp_*_action keys are afterinstall, beforeinstall, initruntime and load, in
    /// ordinal order. Each ends in _action, so a search for keys ending in "_action" would also
    /// match them, while the other action keys above end in the action word itself.
    /// </summary>
    public const string fenladex_msi_action_wixsharp_afterinstall_action = "fenladex_msi_action_wixsharp_afterinstall_action";
    public const string fenladex_msi_action_wixsharp_beforeinstall_action = "fenladex_msi_action_wixsharp_beforeinstall_action";
    public const string fenladex_msi_action_wixsharp_initruntime_action = "fenladex_msi_action_wixsharp_initruntime_action";
    public const string fenladex_msi_action_wixsharp_load_action = "fenladex_msi_action_wixsharp_load_action";
    public const string fenladex_msi_action_writeregistryvalues = "fenladex_msi_action_writeregistryvalues";
    public const string fenladex_msi_advancedwelcomeeuladlg_title = "fenladex_msi_advancedwelcomeeuladlg_title";
    public const string fenladex_msi_advancedwelcomeeuladlgadvanced = "fenladex_msi_advancedwelcomeeuladlgadvanced";
    /// <summary>
    /// descriptionpermachine and descriptionperuser are two keys that share everything up to per.
    /// Ordinal comparison puts machine before user, because m comes before u.
    /// </summary>
    public const string fenladex_msi_advancedwelcomeeuladlgdescriptionpermachine = "fenladex_msi_advancedwelcomeeuladlgdescriptionpermachine";
    public const string fenladex_msi_advancedwelcomeeuladlgdescriptionperuser = "fenladex_msi_advancedwelcomeeuladlgdescriptionperuser";
    public const string fenladex_msi_advancedwelcomeeuladlginstall = "fenladex_msi_advancedwelcomeeuladlginstall";
    public const string fenladex_msi_advancedwelcomeeuladlglicenseacceptedcheckbox = "fenladex_msi_advancedwelcomeeuladlglicenseacceptedcheckbox";
    public const string fenladex_msi_advancedwelcomeeuladlgtitle = "fenladex_msi_advancedwelcomeeuladlgtitle";
    /// <summary>
    /// Keys named after languages, such as arabic here, have no shared infix after fenladex_msi_.
    /// They are spread through the class in ordinal order: arabic, bokmal, chinese, czech, danish,
    /// dutch, english, finnish, french, german, hindi, italian, japanese, korean, polish,
    /// portuguese, russian, spanish and swedish. Code that wants every language key can't find them
    /// by prefix from this class alone.
    /// </summary>
    public const string fenladex_msi_arabic = "fenladex_msi_arabic";
    public const string fenladex_msi_author_par1 = "fenladex_msi_author_par1";
    /// <summary>
    /// autostart_failed uses underscores between words. Many dialog keys run their words together,
    /// so both styles exist side by side, and a key's spelling has to be copied exactly rather than
    /// rebuilt from its words.
    /// </summary>
    public const string fenladex_msi_autostart_failed = "fenladex_msi_autostart_failed";
    /// <summary>
    /// The _dot ending is part of the key text, in the same way as the _par1 ending covered by the
    /// summary further down. blocked_device_dot and blocked_ip_address_dot are the only blocked_
    /// keys here, so a key spelled without _dot is not defined in this class.
    /// </summary>
    public const string fenladex_msi_blocked_device_dot = "fenladex_msi_blocked_device_dot";
    public const string fenladex_msi_blocked_ip_address_dot = "fenladex_msi_blocked_ip_address_dot";
    public const string fenladex_msi_bokmal = "fenladex_msi_bokmal";
    public const string fenladex_msi_browsedlg_title = "fenladex_msi_browsedlg_title";
    public const string fenladex_msi_browsedlgcombolabel = "fenladex_msi_browsedlgcombolabel";
    public const string fenladex_msi_browsedlgdescription = "fenladex_msi_browsedlgdescription";
    public const string fenladex_msi_browsedlgnewfoldertooltip = "fenladex_msi_browsedlgnewfoldertooltip";
    public const string fenladex_msi_browsedlgpathlabel = "fenladex_msi_browsedlgpathlabel";
    public const string fenladex_msi_browsedlgtitle = "fenladex_msi_browsedlgtitle";
    /// <summary>
    /// browsedlgwixui_bmp_uptooltip mixes joined words with two underscores inside one key. The
    /// value copies that spelling exactly, so writing it without the underscores gives a different
    /// string.
    /// </summary>
    public const string fenladex_msi_browsedlgwixui_bmp_uptooltip = "fenladex_msi_browsedlgwixui_bmp_uptooltip";
    /// <summary>
    /// build_par1 and bus_emailaddr show that ordinal order compares character by character. In
    /// build against bus the u matches and i comes before s, so build sorts first. The _par1 ending
    /// comes after that point and doesn't affect the order.
    /// </summary>
    public const string fenladex_msi_build_par1 = "fenladex_msi_build_par1";
    public const string fenladex_msi_bus_emailaddr = "fenladex_msi_bus_emailaddr";
    /// <summary>
    /// canceldlg_title, canceldlgicontooltip and canceldlgtext are three separate keys. By ordinal
    /// order the underscore form comes first, then icontooltip, then text.
    /// </summary>
    public const string fenladex_msi_canceldlg_title = "fenladex_msi_canceldlg_title";
    public const string fenladex_msi_canceldlgicontooltip = "fenladex_msi_canceldlgicontooltip";
    public const string fenladex_msi_canceldlgtext = "fenladex_msi_canceldlgtext";
    /// <summary>
    /// cannot_determine_location_par1 comes after the canceldlg keys because at the fourth
    /// character n follows c. The trailing _par1 is part of the key, as with every other _par1 key
    /// here.
    /// </summary>
    public const string fenladex_msi_cannot_determine_location_par1 = "fenladex_msi_cannot_determine_location_par1";
    public const string fenladex_msi_chinese = "fenladex_msi_chinese";
    public const string fenladex_msi_code_par1 = "fenladex_msi_code_par1";
    /// <summary>
    /// configuration_issue and configuration_issue_txt form a pair where one value is the other
    /// plus "_txt". The same pattern appears in missing_installation and in both vstor_ issue keys
    /// near the end. Only the two full strings exist as keys, and nothing in this class makes a
    /// _txt key from its base key.
    /// </summary>
    public const string fenladex_msi_configuration_issue = "fenladex_msi_configuration_issue";
    public const string fenladex_msi_configuration_issue_txt = "fenladex_msi_configuration_issue_txt";
    public const string fenladex_msi_contents_file_par1 = "fenladex_msi_contents_file_par1";
    public const string fenladex_msi_copy = "fenladex_msi_copy";
    public const string fenladex_msi_copyright = "fenladex_msi_copyright";
    public const string fenladex_msi_copyright_par2 = "fenladex_msi_copyright_par2";
    public const string fenladex_msi_copyright1 = "fenladex_msi_copyright1";
    public const string fenladex_msi_copyright2 = "fenladex_msi_copyright2";
    /// <summary>
    /// Keys with the country_ infix run from here through country_zimbabwe. A few keys in this
    /// block are not country words, such as country_description, country_iso_code_par1 and
    /// country_par1. Code that collects every key starting with fenladex_msi_country_ to build a
    /// list would pick up those keys as well.
    /// </summary>
    public const string fenladex_msi_country_afghanistan = "fenladex_msi_country_afghanistan";
    public const string fenladex_msi_country_aland = "fenladex_msi_country_aland";
    public const string fenladex_msi_country_albania = "fenladex_msi_country_albania";
    public const string fenladex_msi_country_algeria = "fenladex_msi_country_algeria";
    public const string fenladex_msi_country_american_samoa = "fenladex_msi_country_american_samoa";
    public const string fenladex_msi_country_andorra = "fenladex_msi_country_andorra";
    public const string fenladex_msi_country_angola = "fenladex_msi_country_angola";
    public const string fenladex_msi_country_anguilla = "fenladex_msi_country_anguilla";
    public const string fenladex_msi_country_antigua = "fenladex_msi_country_antigua";
    public const string fenladex_msi_country_argentina = "fenladex_msi_country_argentina";
    public const string fenladex_msi_country_armenia = "fenladex_msi_country_armenia";
    public const string fenladex_msi_country_aruba = "fenladex_msi_country_aruba";
    /// <summary>
    /// ascension and ascension_island are two separate keys, and one is the other plus "_island".
    /// Ordinal comparison puts the shorter one first because it is a prefix of the longer one. A
    /// caller using either spelling gets its own constant, and neither is an alias of the other.
    /// </summary>
    public const string fenladex_msi_country_ascension = "fenladex_msi_country_ascension";
    public const string fenladex_msi_country_ascension_island = "fenladex_msi_country_ascension_island";
    /// <summary>
    /// au_ant sits after aruba and ascension_island and before australia. In au_ant against
    /// australia the fourth characters are _ and s, and the underscore sorts before lowercase
    /// letters. This short form is spelled as it stands, so it has to be used exactly.
    /// </summary>
    public const string fenladex_msi_country_au_ant = "fenladex_msi_country_au_ant";
    public const string fenladex_msi_country_australia = "fenladex_msi_country_australia";
    public const string fenladex_msi_country_austria = "fenladex_msi_country_austria";
    public const string fenladex_msi_country_azerbaijan = "fenladex_msi_country_azerbaijan";
    public const string fenladex_msi_country_bahamas = "fenladex_msi_country_bahamas";
    public const string fenladex_msi_country_bahrain = "fenladex_msi_country_bahrain";
    public const string fenladex_msi_country_bangladesh = "fenladex_msi_country_bangladesh";
    public const string fenladex_msi_country_barbados = "fenladex_msi_country_barbados";
    public const string fenladex_msi_country_belarus = "fenladex_msi_country_belarus";
    public const string fenladex_msi_country_belgium = "fenladex_msi_country_belgium";
    public const string fenladex_msi_country_belize = "fenladex_msi_country_belize";
    public const string fenladex_msi_country_benin = "fenladex_msi_country_benin";
    public const string fenladex_msi_country_bermuda = "fenladex_msi_country_bermuda";
    public const string fenladex_msi_country_bhutan = "fenladex_msi_country_bhutan";
    public const string fenladex_msi_country_biot = "fenladex_msi_country_biot";
    public const string fenladex_msi_country_bolivia = "fenladex_msi_country_bolivia";
    public const string fenladex_msi_country_bonaire = "fenladex_msi_country_bonaire";
    public const string fenladex_msi_country_bosnia = "fenladex_msi_country_bosnia";
    public const string fenladex_msi_country_botswana = "fenladex_msi_country_botswana";
    public const string fenladex_msi_country_bouvet_island = "fenladex_msi_country_bouvet_island";
    /// <summary>
    /// br_virgin_isl comes before brazil because the underscore after br sorts before the letter a.
    /// Its value keeps the shortened word isl, so a spelling ending in islands would not match.
    /// </summary>
    public const string fenladex_msi_country_br_virgin_isl = "fenladex_msi_country_br_virgin_isl";
    public const string fenladex_msi_country_brazil = "fenladex_msi_country_brazil";
    public const string fenladex_msi_country_brunei = "fenladex_msi_country_brunei";
    public const string fenladex_msi_country_bulgaria = "fenladex_msi_country_bulgaria";
    public const string fenladex_msi_country_burkina_faso = "fenladex_msi_country_burkina_faso";
    public const string fenladex_msi_country_burundi = "fenladex_msi_country_burundi";
    /// <summary>
    /// c_te_d_ivoire_ivory_coast is the first key starting with c in this block. In c_ against ca
    /// the underscore sorts before every lowercase letter, which puts it ahead of cambodia. Its
    /// value is spelled exactly as the field name, underscores included.
    /// </summary>
    public const string fenladex_msi_country_c_te_d_ivoire_ivory_coast = "fenladex_msi_country_c_te_d_ivoire_ivory_coast";
    public const string fenladex_msi_country_cambodia = "fenladex_msi_country_cambodia";
    public const string fenladex_msi_country_cameroon = "fenladex_msi_country_cameroon";
    public const string fenladex_msi_country_canada = "fenladex_msi_country_canada";
    public const string fenladex_msi_country_cape_verde = "fenladex_msi_country_cape_verde";
    public const string fenladex_msi_country_cayman_islands = "fenladex_msi_country_cayman_islands";
    public const string fenladex_msi_country_central_african_republic = "fenladex_msi_country_central_african_republic";
    public const string fenladex_msi_country_chad = "fenladex_msi_country_chad";
    public const string fenladex_msi_country_chile = "fenladex_msi_country_chile";
    /// <summary>
    /// china_republic_of_taiwan and, further down, people_s_republic_of_china are two distinct keys
    /// under different starting words. Ordinal order places them under c and p. Code looking up a
    /// key has to use the exact field, since neither key contains the other.
    /// </summary>
    public const string fenladex_msi_country_china_republic_of_taiwan = "fenladex_msi_country_china_republic_of_taiwan";
    public const string fenladex_msi_country_christmas_island = "fenladex_msi_country_christmas_island";
    public const string fenladex_msi_country_clipperton_island = "fenladex_msi_country_clipperton_island";
    public const string fenladex_msi_country_cocos_keeling_islands = "fenladex_msi_country_cocos_keeling_islands";
    public const string fenladex_msi_country_colombia = "fenladex_msi_country_colombia";
    public const string fenladex_msi_country_comoros = "fenladex_msi_country_comoros";
    /// <summary>
    /// Two keys start with congo_congo_ and differ only in the final word, brazzaville or kinshasa.
    /// They sort by that word, so brazzaville comes first because b comes before k.
    /// </summary>
    public const string fenladex_msi_country_congo_congo_brazzaville = "fenladex_msi_country_congo_congo_brazzaville";
    public const string fenladex_msi_country_congo_congo_kinshasa = "fenladex_msi_country_congo_congo_kinshasa";
    public const string fenladex_msi_country_cook_islands = "fenladex_msi_country_cook_islands";
    public const string fenladex_msi_country_costa_rica = "fenladex_msi_country_costa_rica";
    public const string fenladex_msi_country_croatia = "fenladex_msi_country_croatia";
    public const string fenladex_msi_country_cuba = "fenladex_msi_country_cuba";
    public const string fenladex_msi_country_curacao = "fenladex_msi_country_curacao";
    public const string fenladex_msi_country_cyprus = "fenladex_msi_country_cyprus";
    public const string fenladex_msi_country_czech_republic = "fenladex_msi_country_czech_republic";
    public const string fenladex_msi_country_denmark = "fenladex_msi_country_denmark";
    /// <summary>
    /// country_description sits among the c countries because its text continues with d. It is a
    /// separate key in the country_ block, not a country name, and a prefix search over country_
    /// keys would return it as well.
    /// </summary>
    public const string fenladex_msi_country_description = "fenladex_msi_country_description";
    public const string fenladex_msi_country_djibouti = "fenladex_msi_country_djibouti";
    public const string fenladex_msi_country_dominica = "fenladex_msi_country_dominica";
    public const string fenladex_msi_country_dominican_republic = "fenladex_msi_country_dominican_republic";
    public const string fenladex_msi_country_ecuador = "fenladex_msi_country_ecuador";
    public const string fenladex_msi_country_egypt = "fenladex_msi_country_egypt";
    public const string fenladex_msi_country_el_salvador = "fenladex_msi_country_el_salvador";
    public const string fenladex_msi_country_equatorial_guinea = "fenladex_msi_country_equatorial_guinea";
    public const string fenladex_msi_country_eritrea = "fenladex_msi_country_eritrea";
    public const string fenladex_msi_country_estonia = "fenladex_msi_country_estonia";
    public const string fenladex_msi_country_eswatini = "fenladex_msi_country_eswatini";
    public const string fenladex_msi_country_ethiopia = "fenladex_msi_country_ethiopia";
    /// <summary>
    /// falkland_islands_islas_malvinas holds both forms within one key, joined by underscores. It
    /// is one constant with one value, and no separate key with only one of the two names is
    /// defined.
    /// </summary>
    public const string fenladex_msi_country_falkland_islands_islas_malvinas = "fenladex_msi_country_falkland_islands_islas_malvinas";
    public const string fenladex_msi_country_faroe_islands = "fenladex_msi_country_faroe_islands";
    public const string fenladex_msi_country_fiji = "fenladex_msi_country_fiji";
    public const string fenladex_msi_country_finland = "fenladex_msi_country_finland";
    public const string fenladex_msi_country_france = "fenladex_msi_country_france";
    public const string fenladex_msi_country_french_guiana = "fenladex_msi_country_french_guiana";
    public const string fenladex_msi_country_french_southern_and_antarctic_lands = "fenladex_msi_country_french_southern_and_antarctic_lands";
    public const string fenladex_msi_country_gabon = "fenladex_msi_country_gabon";
    /// <summary>
    /// gambia_the puts the article at the end, so it sorts under g. Other keys put the article
    /// first, such as the_netherlands, which sorts under t. A lookup has to use each key as
    /// spelled.
    /// </summary>
    public const string fenladex_msi_country_gambia_the = "fenladex_msi_country_gambia_the";
    public const string fenladex_msi_country_georgia = "fenladex_msi_country_georgia";
    public const string fenladex_msi_country_germany = "fenladex_msi_country_germany";
    public const string fenladex_msi_country_ghana = "fenladex_msi_country_ghana";
    public const string fenladex_msi_country_gibraltar = "fenladex_msi_country_gibraltar";
    public const string fenladex_msi_country_greece = "fenladex_msi_country_greece";
    public const string fenladex_msi_country_greenland = "fenladex_msi_country_greenland";
    public const string fenladex_msi_country_grenada = "fenladex_msi_country_grenada";
    public const string fenladex_msi_country_guadeloupe = "fenladex_msi_country_guadeloupe";
    public const string fenladex_msi_country_guam = "fenladex_msi_country_guam";
    public const string fenladex_msi_country_guatemala = "fenladex_msi_country_guatemala";
    public const string fenladex_msi_country_guernsey = "fenladex_msi_country_guernsey";
    public const string fenladex_msi_country_guinea = "fenladex_msi_country_guinea";
    public const string fenladex_msi_country_guinea_bissau = "fenladex_msi_country_guinea_bissau";
    public const string fenladex_msi_country_guyana = "fenladex_msi_country_guyana";
    public const string fenladex_msi_country_haiti = "fenladex_msi_country_haiti";
    /// <summary>
    /// heard_islands_and_mcdonald_islands is a single key. The conjunction and appears as a word
    /// between underscores, as in several other multi-part keys in this block.
    /// </summary>
    public const string fenladex_msi_country_heard_islands_and_mcdonald_islands = "fenladex_msi_country_heard_islands_and_mcdonald_islands";
    public const string fenladex_msi_country_honduras = "fenladex_msi_country_honduras";
    public const string fenladex_msi_country_hong_kong = "fenladex_msi_country_hong_kong";
    public const string fenladex_msi_country_hungary = "fenladex_msi_country_hungary";
    public const string fenladex_msi_country_iceland = "fenladex_msi_country_iceland";
    public const string fenladex_msi_country_india = "fenladex_msi_country_india";
    public const string fenladex_msi_country_indonesia = "fenladex_msi_country_indonesia";
    public const string fenladex_msi_country_iran = "fenladex_msi_country_iran";
    public const string fenladex_msi_country_iraq = "fenladex_msi_country_iraq";
    public const string fenladex_msi_country_ireland = "fenladex_msi_country_ireland";
    public const string fenladex_msi_country_isle_of_man = "fenladex_msi_country_isle_of_man";
    /// <summary>
    /// The _par1 and _par2 suffixes are part of the key text. A key with a suffix and a key without
    /// one are different keys. For example, fenladex_msi_copyright and fenladex_msi_copyright_par2 are
    /// both kept.
    /// </summary>
    public const string fenladex_msi_country_iso_code_par1 = "fenladex_msi_country_iso_code_par1";
    /// <summary>
    /// Country keys continue here in ordinal order after iso_code_par1, which the summary above
    /// covers. The next key comes after iso_code because r follows o at the fifth character of the
    /// word.
    /// </summary>
    public const string fenladex_msi_country_israel = "fenladex_msi_country_israel";
    public const string fenladex_msi_country_italy = "fenladex_msi_country_italy";
    public const string fenladex_msi_country_jamaica = "fenladex_msi_country_jamaica";
    public const string fenladex_msi_country_japan = "fenladex_msi_country_japan";
    public const string fenladex_msi_country_jersey = "fenladex_msi_country_jersey";
    public const string fenladex_msi_country_jordan = "fenladex_msi_country_jordan";
    public const string fenladex_msi_country_kazakhstan = "fenladex_msi_country_kazakhstan";
    public const string fenladex_msi_country_kenya = "fenladex_msi_country_kenya";
    public const string fenladex_msi_country_kiribati = "fenladex_msi_country_kiribati";
    /// <summary>
    /// korea_north and korea_south are separate keys whose values differ only in the last word.
    /// They sort by that word, n before s.
    /// </summary>
    public const string fenladex_msi_country_korea_north = "fenladex_msi_country_korea_north";
    public const string fenladex_msi_country_korea_south = "fenladex_msi_country_korea_south";
    public const string fenladex_msi_country_kuwait = "fenladex_msi_country_kuwait";
    public const string fenladex_msi_country_kyrgyzstan = "fenladex_msi_country_kyrgyzstan";
    public const string fenladex_msi_country_laos = "fenladex_msi_country_laos";
    public const string fenladex_msi_country_latvia = "fenladex_msi_country_latvia";
    public const string fenladex_msi_country_lebanon = "fenladex_msi_country_lebanon";
    public const string fenladex_msi_country_lesotho = "fenladex_msi_country_lesotho";
    public const string fenladex_msi_country_liberia = "fenladex_msi_country_liberia";
    public const string fenladex_msi_country_libya = "fenladex_msi_country_libya";
    public const string fenladex_msi_country_liechtenstein = "fenladex_msi_country_liechtenstein";
    public const string fenladex_msi_country_lithuania = "fenladex_msi_country_lithuania";
    public const string fenladex_msi_country_luxembourg = "fenladex_msi_country_luxembourg";
    /// <summary>
    /// macau and macedonia sort by their third letter, c against e, so macau comes first.
    /// </summary>
    public const string fenladex_msi_country_macau = "fenladex_msi_country_macau";
    public const string fenladex_msi_country_macedonia = "fenladex_msi_country_macedonia";
    public const string fenladex_msi_country_madagascar = "fenladex_msi_country_madagascar";
    public const string fenladex_msi_country_malawi = "fenladex_msi_country_malawi";
    public const string fenladex_msi_country_malaysia = "fenladex_msi_country_malaysia";
    public const string fenladex_msi_country_maldives = "fenladex_msi_country_maldives";
    public const string fenladex_msi_country_mali = "fenladex_msi_country_mali";
    public const string fenladex_msi_country_malta = "fenladex_msi_country_malta";
    public const string fenladex_msi_country_marshall_islands = "fenladex_msi_country_marshall_islands";
    public const string fenladex_msi_country_martinique = "fenladex_msi_country_martinique";
    public const string fenladex_msi_country_mauritania = "fenladex_msi_country_mauritania";
    public const string fenladex_msi_country_mauritius = "fenladex_msi_country_mauritius";
    public const string fenladex_msi_country_mayotte = "fenladex_msi_country_mayotte";
    public const string fenladex_msi_country_mexico = "fenladex_msi_country_mexico";
    public const string fenladex_msi_country_micronesia = "fenladex_msi_country_micronesia";
    public const string fenladex_msi_country_moldova = "fenladex_msi_country_moldova";
    public const string fenladex_msi_country_monaco = "fenladex_msi_country_monaco";
    public const string fenladex_msi_country_mongolia = "fenladex_msi_country_mongolia";
    public const string fenladex_msi_country_montenegro = "fenladex_msi_country_montenegro";
    public const string fenladex_msi_country_montserrat = "fenladex_msi_country_montserrat";
    public const string fenladex_msi_country_morocco = "fenladex_msi_country_morocco";
    public const string fenladex_msi_country_mozambique = "fenladex_msi_country_mozambique";
    /// <summary>
    /// myanmar_burma, like falkland_islands_islas_malvinas, holds two names in one key. It is a
    /// single constant, and neither name appears alone as a key here.
    /// </summary>
    public const string fenladex_msi_country_myanmar_burma = "fenladex_msi_country_myanmar_burma";
    public const string fenladex_msi_country_namibia = "fenladex_msi_country_namibia";
    public const string fenladex_msi_country_nauru = "fenladex_msi_country_nauru";
    public const string fenladex_msi_country_nepal = "fenladex_msi_country_nepal";
    /// <summary>
    /// netherlands_antilles sorts under n. the_netherlands, further down, sorts under t. The two
    /// are separate keys, and neither contains the other.
    /// </summary>
    public const string fenladex_msi_country_netherlands_antilles = "fenladex_msi_country_netherlands_antilles";
    public const string fenladex_msi_country_new_caledonia = "fenladex_msi_country_new_caledonia";
    public const string fenladex_msi_country_new_zealand = "fenladex_msi_country_new_zealand";
    public const string fenladex_msi_country_nicaragua = "fenladex_msi_country_nicaragua";
    public const string fenladex_msi_country_niger = "fenladex_msi_country_niger";
    public const string fenladex_msi_country_nigeria = "fenladex_msi_country_nigeria";
    public const string fenladex_msi_country_niue = "fenladex_msi_country_niue";
    public const string fenladex_msi_country_norfolk_island = "fenladex_msi_country_norfolk_island";
    public const string fenladex_msi_country_northern_mariana_islands = "fenladex_msi_country_northern_mariana_islands";
    public const string fenladex_msi_country_norway = "fenladex_msi_country_norway";
    public const string fenladex_msi_country_oman = "fenladex_msi_country_oman";
    public const string fenladex_msi_country_pakistan = "fenladex_msi_country_pakistan";
    public const string fenladex_msi_country_palau = "fenladex_msi_country_palau";
    public const string fenladex_msi_country_panama = "fenladex_msi_country_panama";
    public const string fenladex_msi_country_papua_new_guinea = "fenladex_msi_country_papua_new_guinea";
    /// <summary>
    /// country_par1 falls between papua_new_guinea and paraguay. After par, the underscore sorts
    /// before the letter a, so par1 comes ahead of paraguay. It is the only _par1 key whose text
    /// ends right after the country_ infix, so it differs from every country-name key in this
    /// block.
    /// </summary>
    public const string fenladex_msi_country_par1 = "fenladex_msi_country_par1";
    public const string fenladex_msi_country_paraguay = "fenladex_msi_country_paraguay";
    /// <summary>
    /// people_s_republic_of_china uses an underscore where an apostrophe could stand in the word
    /// people. The value copies that spelling, so a caller must write people_s and not peoples.
    /// </summary>
    public const string fenladex_msi_country_people_s_republic_of_china = "fenladex_msi_country_people_s_republic_of_china";
    public const string fenladex_msi_country_peru = "fenladex_msi_country_peru";
    public const string fenladex_msi_country_philippines = "fenladex_msi_country_philippines";
    public const string fenladex_msi_country_pitcairn_islands = "fenladex_msi_country_pitcairn_islands";
    public const string fenladex_msi_country_poland = "fenladex_msi_country_poland";
    public const string fenladex_msi_country_portugal = "fenladex_msi_country_portugal";
    public const string fenladex_msi_country_puerto_rico = "fenladex_msi_country_puerto_rico";
    public const string fenladex_msi_country_qatar = "fenladex_msi_country_qatar";
    public const string fenladex_msi_country_reunion = "fenladex_msi_country_reunion";
    public const string fenladex_msi_country_romania = "fenladex_msi_country_romania";
    public const string fenladex_msi_country_russia = "fenladex_msi_country_russia";
    public const string fenladex_msi_country_rwanda = "fenladex_msi_country_rwanda";
    /// <summary>
    /// saint_barth_lemy is spelled as it stands, with an underscore inside one word. A caller that
    /// writes the word joined gets a different string.
    /// </summary>
    public const string fenladex_msi_country_saint_barth_lemy = "fenladex_msi_country_saint_barth_lemy";
    public const string fenladex_msi_country_saint_helena = "fenladex_msi_country_saint_helena";
    public const string fenladex_msi_country_saint_kitts_and_nevis = "fenladex_msi_country_saint_kitts_and_nevis";
    public const string fenladex_msi_country_saint_lucia = "fenladex_msi_country_saint_lucia";
    public const string fenladex_msi_country_saint_martin = "fenladex_msi_country_saint_martin";
    public const string fenladex_msi_country_saint_pierre_and_miquelon = "fenladex_msi_country_saint_pierre_and_miquelon";
    public const string fenladex_msi_country_saint_vincent_and_the_grenadines = "fenladex_msi_country_saint_vincent_and_the_grenadines";
    public const string fenladex_msi_country_samoa = "fenladex_msi_country_samoa";
    public const string fenladex_msi_country_san_marino = "fenladex_msi_country_san_marino";
    public const string fenladex_msi_country_sao_tome_and_principe = "fenladex_msi_country_sao_tome_and_principe";
    public const string fenladex_msi_country_saudi_arabia = "fenladex_msi_country_saudi_arabia";
    public const string fenladex_msi_country_senegal = "fenladex_msi_country_senegal";
    public const string fenladex_msi_country_serbia = "fenladex_msi_country_serbia";
    public const string fenladex_msi_country_seychelles = "fenladex_msi_country_seychelles";
    public const string fenladex_msi_country_sierra_leone = "fenladex_msi_country_sierra_leone";
    public const string fenladex_msi_country_singapore = "fenladex_msi_country_singapore";
    /// <summary>
    /// sint_maarten and saint_martin are separate keys starting with different words. They sort
    /// apart from each other, because in sint against saint the second characters are i and a.
    /// </summary>
    public const string fenladex_msi_country_sint_maarten = "fenladex_msi_country_sint_maarten";
    public const string fenladex_msi_country_slovakia = "fenladex_msi_country_slovakia";
    public const string fenladex_msi_country_slovenia = "fenladex_msi_country_slovenia";
    public const string fenladex_msi_country_solomon_islands = "fenladex_msi_country_solomon_islands";
    public const string fenladex_msi_country_somalia = "fenladex_msi_country_somalia";
    public const string fenladex_msi_country_south_africa = "fenladex_msi_country_south_africa";
    public const string fenladex_msi_country_south_georgia_and_south_sandwich_islands = "fenladex_msi_country_south_georgia_and_south_sandwich_islands";
    public const string fenladex_msi_country_south_sudan = "fenladex_msi_country_south_sudan";
    public const string fenladex_msi_country_spain = "fenladex_msi_country_spain";
    public const string fenladex_msi_country_sri_lanka = "fenladex_msi_country_sri_lanka";
    public const string fenladex_msi_country_sudan = "fenladex_msi_country_sudan";
    public const string fenladex_msi_country_suriname = "fenladex_msi_country_suriname";
    public const string fenladex_msi_country_svalbard = "fenladex_msi_country_svalbard";
    public const string fenladex_msi_country_sweden = "fenladex_msi_country_sweden";
    public const string fenladex_msi_country_switzerland = "fenladex_msi_country_switzerland";
    public const string fenladex_msi_country_syria = "fenladex_msi_country_syria";
    public const string fenladex_msi_country_tajikistan = "fenladex_msi_country_tajikistan";
    public const string fenladex_msi_country_tanzania = "fenladex_msi_country_tanzania";
    public const string fenladex_msi_country_thailand = "fenladex_msi_country_thailand";
    /// <summary>
    /// the_netherlands sorts under t after thailand. In tha against the, the third characters are a
    /// and e, so thailand comes first.
    /// </summary>
    public const string fenladex_msi_country_the_netherlands = "fenladex_msi_country_the_netherlands";
    /// <summary>
    /// timor_lesta_east_timor is one key holding two names joined by underscores. Its value is
    /// spelled exactly like the field, including lesta.
    /// </summary>
    public const string fenladex_msi_country_timor_lesta_east_timor = "fenladex_msi_country_timor_lesta_east_timor";
    public const string fenladex_msi_country_togo = "fenladex_msi_country_togo";
    public const string fenladex_msi_country_tokelau = "fenladex_msi_country_tokelau";
    public const string fenladex_msi_country_tonga = "fenladex_msi_country_tonga";
    public const string fenladex_msi_country_trinidad_and_tobago = "fenladex_msi_country_trinidad_and_tobago";
    public const string fenladex_msi_country_tristan_da_cunha = "fenladex_msi_country_tristan_da_cunha";
    public const string fenladex_msi_country_tunisia = "fenladex_msi_country_tunisia";
    public const string fenladex_msi_country_turkey = "fenladex_msi_country_turkey";
    public const string fenladex_msi_country_turkmenistan = "fenladex_msi_country_turkmenistan";
    public const string fenladex_msi_country_turks_and_caicos_islands = "fenladex_msi_country_turks_and_caicos_islands";
    public const string fenladex_msi_country_tuvalu = "fenladex_msi_country_tuvalu";
    public const string fenladex_msi_country_uganda = "fenladex_msi_country_uganda";
    public const string fenladex_msi_country_ukraine = "fenladex_msi_country_ukraine";
    public const string fenladex_msi_country_united_arab_emirates = "fenladex_msi_country_united_arab_emirates";
    public const string fenladex_msi_country_united_kingdom = "fenladex_msi_country_united_kingdom";
    /// <summary>
    /// united_states and united_states_of_america are two keys, and one is the other plus
    /// "_of_america". The shorter one sorts first because it is a prefix. Both exist, so code that
    /// collects country_ keys gets both entries unless it skips one itself.
    /// </summary>
    public const string fenladex_msi_country_united_states = "fenladex_msi_country_united_states";
    public const string fenladex_msi_country_united_states_of_america = "fenladex_msi_country_united_states_of_america";
    public const string fenladex_msi_country_uruguay = "fenladex_msi_country_uruguay";
    /// <summary>
    /// us_virgin_islands sorts after uruguay. In uru against us_ the second characters are r and s,
    /// and r comes first.
    /// </summary>
    public const string fenladex_msi_country_us_virgin_islands = "fenladex_msi_country_us_virgin_islands";
    public const string fenladex_msi_country_uzbekistan = "fenladex_msi_country_uzbekistan";
    public const string fenladex_msi_country_vanuatu = "fenladex_msi_country_vanuatu";
    public const string fenladex_msi_country_vatican_city = "fenladex_msi_country_vatican_city";
    public const string fenladex_msi_country_venezuela = "fenladex_msi_country_venezuela";
    public const string fenladex_msi_country_vietnam = "fenladex_msi_country_vietnam";
    public const string fenladex_msi_country_wake_island = "fenladex_msi_country_wake_island";
    public const string fenladex_msi_country_wallis_and_futuna = "fenladex_msi_country_wallis_and_futuna";
    public const string fenladex_msi_country_western_sahara = "fenladex_msi_country_western_sahara";
    public const string fenladex_msi_country_yemen = "fenladex_msi_country_yemen";
    public const string fenladex_msi_country_zambia = "fenladex_msi_country_zambia";
    public const string fenladex_msi_country_zimbabwe = "fenladex_msi_country_zimbabwe";
    /// <summary>
    /// created_par1 comes back to the general keys after the country_ block. In created against
    /// customizedlg, the second characters r and u put created first.
    /// </summary>
    public const string fenladex_msi_created_par1 = "fenladex_msi_created_par1";
    /// <summary>
    /// The customizedlg keys follow the same layout as other groups: an underscore _title key
    /// first, then keys whose words follow the group name directly, ending with title and tree.
    /// Both customizedlg_title and customizedlgtitle exist as keys.
    /// </summary>
    public const string fenladex_msi_customizedlg_title = "fenladex_msi_customizedlg_title";
    public const string fenladex_msi_customizedlgbrowse = "fenladex_msi_customizedlgbrowse";
    public const string fenladex_msi_customizedlgdescription = "fenladex_msi_customizedlgdescription";
    public const string fenladex_msi_customizedlgdiskcost = "fenladex_msi_customizedlgdiskcost";
    public const string fenladex_msi_customizedlglocationlabel = "fenladex_msi_customizedlglocationlabel";
    public const string fenladex_msi_customizedlgreset = "fenladex_msi_customizedlgreset";
    public const string fenladex_msi_customizedlgtext = "fenladex_msi_customizedlgtext";
    public const string fenladex_msi_customizedlgtitle = "fenladex_msi_customizedlgtitle";
    public const string fenladex_msi_customizedlgtree = "fenladex_msi_customizedlgtree";
    public const string fenladex_msi_czech = "fenladex_msi_czech";
    public const string fenladex_msi_danish = "fenladex_msi_danish";
    /// <summary>
    /// The diskcostdlg group has four keys, _title, description, text and title. As in every group
    /// of this kind here, diskcostdlg_title and diskcostdlgtitle are separate strings, not one key
    /// under two names.
    /// </summary>
    public const string fenladex_msi_diskcostdlg_title = "fenladex_msi_diskcostdlg_title";
    public const string fenladex_msi_diskcostdlgdescription = "fenladex_msi_diskcostdlgdescription";
    public const string fenladex_msi_diskcostdlgtext = "fenladex_msi_diskcostdlgtext";
    public const string fenladex_msi_diskcostdlgtitle = "fenladex_msi_diskcostdlgtitle";
    public const string fenladex_msi_dutch = "fenladex_msi_dutch";
    /// <summary>
    /// email_business_hint and email_business_msg share a prefix and differ only in the ending. The
    /// later install_dir_hint and install_dir_msg pair follows the same layout. Each ending is part
    /// of its own key.
    /// </summary>
    public const string fenladex_msi_email_business_hint = "fenladex_msi_email_business_hint";
    public const string fenladex_msi_email_business_msg = "fenladex_msi_email_business_msg";
    /// <summary>
    /// email_opt_dot and email_req_dot differ only in the opt and req words. The same pair form
    /// appears for fname, lname and phone further down, so there are four opt and req pairs in all.
    /// </summary>
    public const string fenladex_msi_email_opt_dot = "fenladex_msi_email_opt_dot";
    public const string fenladex_msi_email_req_dot = "fenladex_msi_email_req_dot";
    /// <summary>
    /// emailads_par1 sorts after email_req_dot. Where email ends, the next characters are a and _,
    /// and the underscore sorts first, so every email_ key comes before emailads.
    /// </summary>
    public const string fenladex_msi_emailads_par1 = "fenladex_msi_emailads_par1";
    public const string fenladex_msi_english = "fenladex_msi_english";
    /// <summary>
    /// error and error0 are separate keys, and the shorter sorts first because it is a prefix.
    /// Numeric endings are compared as text, not as numbers. The sequence goes error0, error1,
    /// error10, error11, error1101, error12, because each key is compared character by character
    /// and a shorter key that is a prefix comes first.
    /// </summary>
    public const string fenladex_msi_error = "fenladex_msi_error";
    public const string fenladex_msi_error0 = "fenladex_msi_error0";
    public const string fenladex_msi_error1 = "fenladex_msi_error1";
    public const string fenladex_msi_error10 = "fenladex_msi_error10";
    public const string fenladex_msi_error11 = "fenladex_msi_error11";
    /// <summary>
    /// error1101 falls between error11 and error12, because error11 is a prefix of it and 0 sorts
    /// before 2 at the next position. For a caller, the only thing that matters is that each
    /// numbered key is a distinct literal. Code that builds "fenladex_msi_error" plus a number gets
    /// a string that matches a field here only when that exact number appears.
    /// </summary>
    public const string fenladex_msi_error1101 = "fenladex_msi_error1101";
    public const string fenladex_msi_error12 = "fenladex_msi_error12";
    public const string fenladex_msi_error13 = "fenladex_msi_error13";
    public const string fenladex_msi_error1301 = "fenladex_msi_error1301";
    public const string fenladex_msi_error1302 = "fenladex_msi_error1302";
    public const string fenladex_msi_error1303 = "fenladex_msi_error1303";
    public const string fenladex_msi_error1304 = "fenladex_msi_error1304";
    public const string fenladex_msi_error1305 = "fenladex_msi_error1305";
    public const string fenladex_msi_error1306 = "fenladex_msi_error1306";
    public const string fenladex_msi_error1307 = "fenladex_msi_error1307";
    public const string fenladex_msi_error1308 = "fenladex_msi_error1308";
    public const string fenladex_msi_error1309 = "fenladex_msi_error1309";
    public const string fenladex_msi_error1310 = "fenladex_msi_error1310";
    public const string fenladex_msi_error1311 = "fenladex_msi_error1311";
    public const string fenladex_msi_error1312 = "fenladex_msi_error1312";
    public const string fenladex_msi_error1313 = "fenladex_msi_error1313";
    public const string fenladex_msi_error1314 = "fenladex_msi_error1314";
    public const string fenladex_msi_error1315 = "fenladex_msi_error1315";
    public const string fenladex_msi_error1316 = "fenladex_msi_error1316";
    public const string fenladex_msi_error1317 = "fenladex_msi_error1317";
    public const string fenladex_msi_error1318 = "fenladex_msi_error1318";
    public const string fenladex_msi_error1319 = "fenladex_msi_error1319";
    public const string fenladex_msi_error1320 = "fenladex_msi_error1320";
    public const string fenladex_msi_error1321 = "fenladex_msi_error1321";
    public const string fenladex_msi_error1322 = "fenladex_msi_error1322";
    public const string fenladex_msi_error1323 = "fenladex_msi_error1323";
    public const string fenladex_msi_error1324 = "fenladex_msi_error1324";
    public const string fenladex_msi_error1325 = "fenladex_msi_error1325";
    public const string fenladex_msi_error1326 = "fenladex_msi_error1326";
    public const string fenladex_msi_error1327 = "fenladex_msi_error1327";
    public const string fenladex_msi_error1328 = "fenladex_msi_error1328";
    public const string fenladex_msi_error1329 = "fenladex_msi_error1329";
    public const string fenladex_msi_error1330 = "fenladex_msi_error1330";
    public const string fenladex_msi_error1331 = "fenladex_msi_error1331";
    public const string fenladex_msi_error1332 = "fenladex_msi_error1332";
    public const string fenladex_msi_error1333 = "fenladex_msi_error1333";
    public const string fenladex_msi_error1334 = "fenladex_msi_error1334";
    public const string fenladex_msi_error1335 = "fenladex_msi_error1335";
    public const string fenladex_msi_error1336 = "fenladex_msi_error1336";
    /// <summary>
    /// error14 begins a run that comes after error1336. At the seventh character of these keys, 4
    /// sorts after 3, which is why all the 13xx keys come first. The digits in these keys are
    /// treated only as text.
    /// </summary>
    public const string fenladex_msi_error14 = "fenladex_msi_error14";
    public const string fenladex_msi_error1401 = "fenladex_msi_error1401";
    public const string fenladex_msi_error1402 = "fenladex_msi_error1402";
    public const string fenladex_msi_error1403 = "fenladex_msi_error1403";
    public const string fenladex_msi_error1404 = "fenladex_msi_error1404";
    public const string fenladex_msi_error1405 = "fenladex_msi_error1405";
    public const string fenladex_msi_error1406 = "fenladex_msi_error1406";
    public const string fenladex_msi_error1407 = "fenladex_msi_error1407";
    public const string fenladex_msi_error1408 = "fenladex_msi_error1408";
    public const string fenladex_msi_error1409 = "fenladex_msi_error1409";
    public const string fenladex_msi_error1410 = "fenladex_msi_error1410";
    public const string fenladex_msi_error15 = "fenladex_msi_error15";
    /// <summary>
    /// error1500 to error1503 sort after error15 as a group. The key ending 1500 is the only one in
    /// the 1500 run that ends in 00.
    /// </summary>
    public const string fenladex_msi_error1500 = "fenladex_msi_error1500";
    public const string fenladex_msi_error1501 = "fenladex_msi_error1501";
    public const string fenladex_msi_error1502 = "fenladex_msi_error1502";
    public const string fenladex_msi_error1503 = "fenladex_msi_error1503";
    public const string fenladex_msi_error16 = "fenladex_msi_error16";
    public const string fenladex_msi_error1601 = "fenladex_msi_error1601";
    public const string fenladex_msi_error1602 = "fenladex_msi_error1602";
    public const string fenladex_msi_error1603 = "fenladex_msi_error1603";
    public const string fenladex_msi_error1604 = "fenladex_msi_error1604";
    public const string fenladex_msi_error1605 = "fenladex_msi_error1605";
    public const string fenladex_msi_error1606 = "fenladex_msi_error1606";
    public const string fenladex_msi_error1607 = "fenladex_msi_error1607";
    public const string fenladex_msi_error1608 = "fenladex_msi_error1608";
    public const string fenladex_msi_error1609 = "fenladex_msi_error1609";
    public const string fenladex_msi_error17 = "fenladex_msi_error17";
    public const string fenladex_msi_error1701 = "fenladex_msi_error1701";
    public const string fenladex_msi_error1702 = "fenladex_msi_error1702";
    public const string fenladex_msi_error1703 = "fenladex_msi_error1703";
    public const string fenladex_msi_error1704 = "fenladex_msi_error1704";
    public const string fenladex_msi_error1705 = "fenladex_msi_error1705";
    public const string fenladex_msi_error1706 = "fenladex_msi_error1706";
    public const string fenladex_msi_error1707 = "fenladex_msi_error1707";
    public const string fenladex_msi_error1708 = "fenladex_msi_error1708";
    public const string fenladex_msi_error1709 = "fenladex_msi_error1709";
    public const string fenladex_msi_error1710 = "fenladex_msi_error1710";
    public const string fenladex_msi_error1711 = "fenladex_msi_error1711";
    public const string fenladex_msi_error1712 = "fenladex_msi_error1712";
    public const string fenladex_msi_error1713 = "fenladex_msi_error1713";
    public const string fenladex_msi_error1714 = "fenladex_msi_error1714";
    public const string fenladex_msi_error1715 = "fenladex_msi_error1715";
    public const string fenladex_msi_error1716 = "fenladex_msi_error1716";
    public const string fenladex_msi_error1717 = "fenladex_msi_error1717";
    public const string fenladex_msi_error1718 = "fenladex_msi_error1718";
    public const string fenladex_msi_error1719 = "fenladex_msi_error1719";
    public const string fenladex_msi_error1720 = "fenladex_msi_error1720";
    public const string fenladex_msi_error1721 = "fenladex_msi_error1721";
    public const string fenladex_msi_error1722 = "fenladex_msi_error1722";
    public const string fenladex_msi_error1723 = "fenladex_msi_error1723";
    public const string fenladex_msi_error1724 = "fenladex_msi_error1724";
    public const string fenladex_msi_error1725 = "fenladex_msi_error1725";
    public const string fenladex_msi_error1726 = "fenladex_msi_error1726";
    public const string fenladex_msi_error1727 = "fenladex_msi_error1727";
    public const string fenladex_msi_error1728 = "fenladex_msi_error1728";
    public const string fenladex_msi_error1729 = "fenladex_msi_error1729";
    public const string fenladex_msi_error1730 = "fenladex_msi_error1730";
    public const string fenladex_msi_error1731 = "fenladex_msi_error1731";
    public const string fenladex_msi_error1732 = "fenladex_msi_error1732";
    /// <summary>
    /// error18 and its 18xx run come after error1732, and error19 with its 19xx run follows. The
    /// ordinal rule holds the whole block together.
    /// </summary>
    public const string fenladex_msi_error18 = "fenladex_msi_error18";
    public const string fenladex_msi_error1801 = "fenladex_msi_error1801";
    public const string fenladex_msi_error1802 = "fenladex_msi_error1802";
    public const string fenladex_msi_error1803 = "fenladex_msi_error1803";
    public const string fenladex_msi_error1804 = "fenladex_msi_error1804";
    public const string fenladex_msi_error1805 = "fenladex_msi_error1805";
    public const string fenladex_msi_error1806 = "fenladex_msi_error1806";
    public const string fenladex_msi_error1807 = "fenladex_msi_error1807";
    public const string fenladex_msi_error19 = "fenladex_msi_error19";
    public const string fenladex_msi_error1901 = "fenladex_msi_error1901";
    public const string fenladex_msi_error1902 = "fenladex_msi_error1902";
    public const string fenladex_msi_error1903 = "fenladex_msi_error1903";
    public const string fenladex_msi_error1904 = "fenladex_msi_error1904";
    public const string fenladex_msi_error1905 = "fenladex_msi_error1905";
    public const string fenladex_msi_error1906 = "fenladex_msi_error1906";
    public const string fenladex_msi_error1907 = "fenladex_msi_error1907";
    public const string fenladex_msi_error1908 = "fenladex_msi_error1908";
    public const string fenladex_msi_error1909 = "fenladex_msi_error1909";
    public const string fenladex_msi_error1910 = "fenladex_msi_error1910";
    public const string fenladex_msi_error1911 = "fenladex_msi_error1911";
    public const string fenladex_msi_error1912 = "fenladex_msi_error1912";
    public const string fenladex_msi_error1913 = "fenladex_msi_error1913";
    public const string fenladex_msi_error1914 = "fenladex_msi_error1914";
    public const string fenladex_msi_error1915 = "fenladex_msi_error1915";
    public const string fenladex_msi_error1916 = "fenladex_msi_error1916";
    public const string fenladex_msi_error1917 = "fenladex_msi_error1917";
    public const string fenladex_msi_error1918 = "fenladex_msi_error1918";
    public const string fenladex_msi_error1919 = "fenladex_msi_error1919";
    public const string fenladex_msi_error1920 = "fenladex_msi_error1920";
    public const string fenladex_msi_error1921 = "fenladex_msi_error1921";
    public const string fenladex_msi_error1922 = "fenladex_msi_error1922";
    public const string fenladex_msi_error1923 = "fenladex_msi_error1923";
    public const string fenladex_msi_error1924 = "fenladex_msi_error1924";
    public const string fenladex_msi_error1925 = "fenladex_msi_error1925";
    public const string fenladex_msi_error1926 = "fenladex_msi_error1926";
    public const string fenladex_msi_error1927 = "fenladex_msi_error1927";
    public const string fenladex_msi_error1928 = "fenladex_msi_error1928";
    public const string fenladex_msi_error1929 = "fenladex_msi_error1929";
    public const string fenladex_msi_error1930 = "fenladex_msi_error1930";
    public const string fenladex_msi_error1931 = "fenladex_msi_error1931";
    public const string fenladex_msi_error1932 = "fenladex_msi_error1932";
    public const string fenladex_msi_error1933 = "fenladex_msi_error1933";
    public const string fenladex_msi_error1934 = "fenladex_msi_error1934";
    public const string fenladex_msi_error1935 = "fenladex_msi_error1935";
    public const string fenladex_msi_error1936 = "fenladex_msi_error1936";
    public const string fenladex_msi_error1937 = "fenladex_msi_error1937";
    public const string fenladex_msi_error1938 = "fenladex_msi_error1938";
    /// <summary>
    /// error2 comes after error1938, because at the seventh character 2 sorts after 1, whatever the
    /// length of the number. A search for error keys between two numbers has to compare the numbers
    /// after parsing, not the strings, or error2 would appear after error1938.
    /// </summary>
    public const string fenladex_msi_error2 = "fenladex_msi_error2";
    public const string fenladex_msi_error20 = "fenladex_msi_error20";
    public const string fenladex_msi_error21 = "fenladex_msi_error21";
    public const string fenladex_msi_error22 = "fenladex_msi_error22";
    public const string fenladex_msi_error23 = "fenladex_msi_error23";
    /// <summary>
    /// error32 and error33 come after error23, and error4, error5, error7, error8 and error9 follow
    /// them. No key here ends with error3 alone or error6. A key built from those numbers would not
    /// match any field in this class.
    /// </summary>
    public const string fenladex_msi_error32 = "fenladex_msi_error32";
    public const string fenladex_msi_error33 = "fenladex_msi_error33";
    public const string fenladex_msi_error4 = "fenladex_msi_error4";
    public const string fenladex_msi_error5 = "fenladex_msi_error5";
    public const string fenladex_msi_error7 = "fenladex_msi_error7";
    public const string fenladex_msi_error8 = "fenladex_msi_error8";
    public const string fenladex_msi_error9 = "fenladex_msi_error9";
    /// <summary>
    /// errordlg_title, errordlgerroricontooltip and errordlgerrortext sort after every numbered
    /// error key, because d sorts after all digits.
    /// </summary>
    public const string fenladex_msi_errordlg_title = "fenladex_msi_errordlg_title";
    public const string fenladex_msi_errordlgerroricontooltip = "fenladex_msi_errordlgerroricontooltip";
    public const string fenladex_msi_errordlgerrortext = "fenladex_msi_errordlgerrortext";
    /// <summary>
    /// exitdialog_title and exitdlg_title are two different keys whose middle words are dialog and
    /// dlg. Both exist along with exitdialogdescription and exitdialogtitle. A caller that swaps
    /// one middle word for the other gets a string that matches a different field, or no field at
    /// all.
    /// </summary>
    public const string fenladex_msi_exitdialog_title = "fenladex_msi_exitdialog_title";
    public const string fenladex_msi_exitdialogdescription = "fenladex_msi_exitdialogdescription";
    public const string fenladex_msi_exitdialogtitle = "fenladex_msi_exitdialogtitle";
    public const string fenladex_msi_exitdlg_title = "fenladex_msi_exitdlg_title";
    /// <summary>
    /// fatalerror_title and fatalerrortitle differ by one underscore, and fatalerrordescription1
    /// and fatalerrordescription2 differ by one digit. All four are separate keys.
    /// </summary>
    public const string fenladex_msi_fatalerror_title = "fenladex_msi_fatalerror_title";
    public const string fenladex_msi_fatalerrordescription1 = "fenladex_msi_fatalerrordescription1";
    public const string fenladex_msi_fatalerrordescription2 = "fenladex_msi_fatalerrordescription2";
    public const string fenladex_msi_fatalerrortitle = "fenladex_msi_fatalerrortitle";
    /// <summary>
    /// The featuresdlg group has six keys, _title, change, description, install, title and tree.
    /// The underscore key comes first, and the others follow in ordinal order.
    /// </summary>
    public const string fenladex_msi_featuresdlg_title = "fenladex_msi_featuresdlg_title";
    public const string fenladex_msi_featuresdlgchange = "fenladex_msi_featuresdlgchange";
    public const string fenladex_msi_featuresdlgdescription = "fenladex_msi_featuresdlgdescription";
    public const string fenladex_msi_featuresdlginstall = "fenladex_msi_featuresdlginstall";
    public const string fenladex_msi_featuresdlgtitle = "fenladex_msi_featuresdlgtitle";
    public const string fenladex_msi_featuresdlgtree = "fenladex_msi_featuresdlgtree";
    /// <summary>
    /// The filesinuse keys here and the msirmfilesinuse keys further down are separate groups. The
    /// second group's keys start with msirm, so a search for keys starting with
    /// fenladex_msi_filesinuse finds only the five keys in this run.
    /// </summary>
    public const string fenladex_msi_filesinuse_title = "fenladex_msi_filesinuse_title";
    public const string fenladex_msi_filesinusedescription = "fenladex_msi_filesinusedescription";
    public const string fenladex_msi_filesinuseexit = "fenladex_msi_filesinuseexit";
    public const string fenladex_msi_filesinusetext = "fenladex_msi_filesinusetext";
    public const string fenladex_msi_filesinusetitle = "fenladex_msi_filesinusetitle";
    public const string fenladex_msi_finnish = "fenladex_msi_finnish";
    /// <summary>
    /// fname_opt_dot and fname_req_dot are the second of the four opt and req pairs. In each pair
    /// the opt key sorts before the req key, because o comes before r.
    /// </summary>
    public const string fenladex_msi_fname_opt_dot = "fenladex_msi_fname_opt_dot";
    public const string fenladex_msi_fname_req_dot = "fenladex_msi_fname_req_dot";
    public const string fenladex_msi_french = "fenladex_msi_french";
    public const string fenladex_msi_german = "fenladex_msi_german";
    /// <summary>
    /// great_britain has no country_ infix, although country_united_kingdom is in the country_
    /// block. Collecting keys by the fenladex_msi_country_ prefix therefore leaves this key out.
    /// </summary>
    public const string fenladex_msi_great_britain = "fenladex_msi_great_britain";
    public const string fenladex_msi_hindi = "fenladex_msi_hindi";
    /// <summary>
    /// draretro_par1 sits after hindi, although ordinal order would put it among the d keys. The
    /// place of a const field in the class has no effect on its value or on how callers use it.
    /// </summary>
    public const string fenladex_msi_draretro_par1 = "fenladex_msi_draretro_par1";
    /// <summary>
    /// install_dir_hint and install_dir_msg are a pair like email_business_hint and
    /// email_business_msg. The installdirdlg keys that follow have no underscore after install, so
    /// they sort after install_dir_msg, because the underscore comes before the letter d.
    /// </summary>
    public const string fenladex_msi_install_dir_hint = "fenladex_msi_install_dir_hint";
    public const string fenladex_msi_install_dir_msg = "fenladex_msi_install_dir_msg";
    public const string fenladex_msi_installdirdlg_title = "fenladex_msi_installdirdlg_title";
    public const string fenladex_msi_installdirdlgchange = "fenladex_msi_installdirdlgchange";
    public const string fenladex_msi_installdirdlgdescription = "fenladex_msi_installdirdlgdescription";
    public const string fenladex_msi_installdirdlgfolderlabel = "fenladex_msi_installdirdlgfolderlabel";
    public const string fenladex_msi_installdirdlgtitle = "fenladex_msi_installdirdlgtitle";
    /// <summary>
    /// The installscopedlg group is the largest of the dialog-named groups in this part of the
    /// class. Several of its keys share long prefixes, such as permachine and
    /// permachinedescription, and peruser and peruserdescription. In each such pair the shorter key
    /// sorts first because it is a prefix of the longer one.
    /// </summary>
    public const string fenladex_msi_installscopedlg_title = "fenladex_msi_installscopedlg_title";
    public const string fenladex_msi_installscopedlgchange = "fenladex_msi_installscopedlgchange";
    public const string fenladex_msi_installscopedlgdescription = "fenladex_msi_installscopedlgdescription";
    public const string fenladex_msi_installscopedlgfolderlabel = "fenladex_msi_installscopedlgfolderlabel";
    /// <summary>
    /// installscopedlgnoperuserdescription starts with the word no right after the group name. It
    /// is not a form of installscopedlgperuserdescription, and the two have different values.
    /// </summary>
    public const string fenladex_msi_installscopedlgnoperuserdescription = "fenladex_msi_installscopedlgnoperuserdescription";
    public const string fenladex_msi_installscopedlgpermachine = "fenladex_msi_installscopedlgpermachine";
    public const string fenladex_msi_installscopedlgpermachinedescription = "fenladex_msi_installscopedlgpermachinedescription";
    public const string fenladex_msi_installscopedlgperuser = "fenladex_msi_installscopedlgperuser";
    public const string fenladex_msi_installscopedlgperuserdescription = "fenladex_msi_installscopedlgperuserdescription";
    public const string fenladex_msi_installscopedlgtitle = "fenladex_msi_installscopedlgtitle";
    /// <summary>
    /// invaliddirdlg_title, invaliddirdlgicontooltip and invaliddirdlgtext follow the same
    /// three-key layout as the canceldlg keys near the top.
    /// </summary>
    public const string fenladex_msi_invaliddirdlg_title = "fenladex_msi_invaliddirdlg_title";
    public const string fenladex_msi_invaliddirdlgicontooltip = "fenladex_msi_invaliddirdlgicontooltip";
    public const string fenladex_msi_invaliddirdlgtext = "fenladex_msi_invaliddirdlgtext";
    /// <summary>
    /// draritix_support sits after invaliddirdlgtext, outside the ordinal order. It is separate
    /// from the plain support key near the end, and both are kept.
    /// </summary>
    public const string fenladex_msi_draritix_support = "fenladex_msi_draritix_support";
    /// <summary>
    /// ip_address_par1 and ipv6_par1 are separate keys. In ip_ against ipv, the underscore sorts
    /// before v, so ip_address_par1 comes first.
    /// </summary>
    public const string fenladex_msi_ip_address_par1 = "fenladex_msi_ip_address_par1";
    public const string fenladex_msi_ipv6_par1 = "fenladex_msi_ipv6_par1";
    public const string fenladex_msi_italian = "fenladex_msi_italian";
    public const string fenladex_msi_japanese = "fenladex_msi_japanese";
    public const string fenladex_msi_korean = "fenladex_msi_korean";
    /// <summary>
    /// language is a plain key whose value has no suffix. The language-named keys around it are
    /// separate constants and don't depend on it.
    /// </summary>
    public const string fenladex_msi_language = "fenladex_msi_language";
    /// <summary>
    /// The licenseagreementdlg group has four keys. Its licenseacceptedcheckbox key has the same
    /// ending as keys in the advancedwelcomeeuladlg and welcomeeuladlg groups, but each of the
    /// three starts with its own group name, so the values are all different.
    /// </summary>
    public const string fenladex_msi_licenseagreementdlg_title = "fenladex_msi_licenseagreementdlg_title";
    public const string fenladex_msi_licenseagreementdlgdescription = "fenladex_msi_licenseagreementdlgdescription";
    public const string fenladex_msi_licenseagreementdlglicenseacceptedcheckbox = "fenladex_msi_licenseagreementdlglicenseacceptedcheckbox";
    public const string fenladex_msi_licenseagreementdlgtitle = "fenladex_msi_licenseagreementdlgtitle";
    /// <summary>
    /// lname_opt_dot and lname_req_dot are the third opt and req pair, after email and fname.
    /// </summary>
    public const string fenladex_msi_lname_opt_dot = "fenladex_msi_lname_opt_dot";
    public const string fenladex_msi_lname_req_dot = "fenladex_msi_lname_req_dot";
    /// <summary>
    /// The maintenancetypedlg group comes in matching sets for change, remove and repair. Each set
    /// has a button key, a buttontooltip key, a disabledtext key and a text key, and the group also
    /// has _title, description and title. Adding a fourth set means adding each of those four keys
    /// by hand.
    /// </summary>
    public const string fenladex_msi_maintenancetypedlg_title = "fenladex_msi_maintenancetypedlg_title";
    public const string fenladex_msi_maintenancetypedlgchangebutton = "fenladex_msi_maintenancetypedlgchangebutton";
    public const string fenladex_msi_maintenancetypedlgchangebuttontooltip = "fenladex_msi_maintenancetypedlgchangebuttontooltip";
    public const string fenladex_msi_maintenancetypedlgchangedisabledtext = "fenladex_msi_maintenancetypedlgchangedisabledtext";
    public const string fenladex_msi_maintenancetypedlgchangetext = "fenladex_msi_maintenancetypedlgchangetext";
    public const string fenladex_msi_maintenancetypedlgdescription = "fenladex_msi_maintenancetypedlgdescription";
    public const string fenladex_msi_maintenancetypedlgremovebutton = "fenladex_msi_maintenancetypedlgremovebutton";
    public const string fenladex_msi_maintenancetypedlgremovebuttontooltip = "fenladex_msi_maintenancetypedlgremovebuttontooltip";
    public const string fenladex_msi_maintenancetypedlgremovedisabledtext = "fenladex_msi_maintenancetypedlgremovedisabledtext";
    public const string fenladex_msi_maintenancetypedlgremovetext = "fenladex_msi_maintenancetypedlgremovetext";
    public const string fenladex_msi_maintenancetypedlgrepairbutton = "fenladex_msi_maintenancetypedlgrepairbutton";
    public const string fenladex_msi_maintenancetypedlgrepairbuttontooltip = "fenladex_msi_maintenancetypedlgrepairbuttontooltip";
    public const string fenladex_msi_maintenancetypedlgrepairdisabledtext = "fenladex_msi_maintenancetypedlgrepairdisabledtext";
    public const string fenladex_msi_maintenancetypedlgrepairtext = "fenladex_msi_maintenancetypedlgrepairtext";
    public const string fenladex_msi_maintenancetypedlgtitle = "fenladex_msi_maintenancetypedlgtitle";
    /// <summary>
    /// maintenancewelcomedlg has the usual three keys, _title, description and title. The key
    /// maintenancewelcomedlgtitle with no underscore is separate from maintenancewelcomedlg_title.
    /// </summary>
    public const string fenladex_msi_maintenancewelcomedlg_title = "fenladex_msi_maintenancewelcomedlg_title";
    public const string fenladex_msi_maintenancewelcomedlgdescription = "fenladex_msi_maintenancewelcomedlgdescription";
    public const string fenladex_msi_maintenancewelcomedlgtitle = "fenladex_msi_maintenancewelcomedlgtitle";
    /// <summary>
    /// manufacturer_name_par1 sorts before missing_installation, because a comes before i at the
    /// second character.
    /// </summary>
    public const string fenladex_msi_manufacturer_name_par1 = "fenladex_msi_manufacturer_name_par1";
    /// <summary>
    /// missing_installation and missing_installation_txt are a base key and a _txt pair, the same
    /// pattern as configuration_issue.
    /// </summary>
    public const string fenladex_msi_missing_installation = "fenladex_msi_missing_installation";
    public const string fenladex_msi_missing_installation_txt = "fenladex_msi_missing_installation_txt";
    /// <summary>
    /// Keys starting with msirmfilesinuse form their own group. The group includes two keys that
    /// end in userm and dontuserm, and each of these spellings is its own key.
    /// </summary>
    public const string fenladex_msi_msirmfilesinuse_title = "fenladex_msi_msirmfilesinuse_title";
    public const string fenladex_msi_msirmfilesinusedescription = "fenladex_msi_msirmfilesinusedescription";
    public const string fenladex_msi_msirmfilesinusedontuserm = "fenladex_msi_msirmfilesinusedontuserm";
    public const string fenladex_msi_msirmfilesinusetext = "fenladex_msi_msirmfilesinusetext";
    public const string fenladex_msi_msirmfilesinusetitle = "fenladex_msi_msirmfilesinusetitle";
    public const string fenladex_msi_msirmfilesinuseuserm = "fenladex_msi_msirmfilesinuseuserm";
    /// <summary>
    /// next_accel is separate from wixuinext near the end. The two values share no prefix after
    /// fenladex_msi_.
    /// </summary>
    public const string fenladex_msi_next_accel = "fenladex_msi_next_accel";
    /// <summary>
    /// non_elevated_user_name_par1 uses underscores between its words. The action key
    /// setnonelevateduseraction runs the same words together, so the two are unrelated strings.
    /// </summary>
    public const string fenladex_msi_non_elevated_user_name_par1 = "fenladex_msi_non_elevated_user_name_par1";
    public const string fenladex_msi_off_user_par1 = "fenladex_msi_off_user_par1";
    /// <summary>
    /// The four opt_ keys here, email_address, your_busphone_number, your_first_name and
    /// your_last_name, start with the opt_ infix. The opt_dot keys above end with opt_dot instead,
    /// so the two sets share no key.
    /// </summary>
    public const string fenladex_msi_opt_email_address = "fenladex_msi_opt_email_address";
    public const string fenladex_msi_opt_your_busphone_number = "fenladex_msi_opt_your_busphone_number";
    public const string fenladex_msi_opt_your_first_name = "fenladex_msi_opt_your_first_name";
    public const string fenladex_msi_opt_your_last_name = "fenladex_msi_opt_your_last_name";
    /// <summary>
    /// The outofdiskdlg keys and the outofrbdiskdlg keys below are separate groups. In outofd
    /// against outofr, d sorts first. The outofrbdiskdlg group has an extra text2 key, so it has
    /// one more key than outofdiskdlg.
    /// </summary>
    public const string fenladex_msi_outofdiskdlg_title = "fenladex_msi_outofdiskdlg_title";
    public const string fenladex_msi_outofdiskdlgdescription = "fenladex_msi_outofdiskdlgdescription";
    public const string fenladex_msi_outofdiskdlgtext = "fenladex_msi_outofdiskdlgtext";
    public const string fenladex_msi_outofdiskdlgtitle = "fenladex_msi_outofdiskdlgtitle";
    public const string fenladex_msi_outofdiskdlgvolumelist = "fenladex_msi_outofdiskdlgvolumelist";
    public const string fenladex_msi_outofrbdiskdlg_title = "fenladex_msi_outofrbdiskdlg_title";
    public const string fenladex_msi_outofrbdiskdlgdescription = "fenladex_msi_outofrbdiskdlgdescription";
    public const string fenladex_msi_outofrbdiskdlgtext = "fenladex_msi_outofrbdiskdlgtext";
    public const string fenladex_msi_outofrbdiskdlgtext2 = "fenladex_msi_outofrbdiskdlgtext2";
    public const string fenladex_msi_outofrbdiskdlgtitle = "fenladex_msi_outofrbdiskdlgtitle";
    public const string fenladex_msi_outofrbdiskdlgvolumelist = "fenladex_msi_outofrbdiskdlgvolumelist";
    /// <summary>
    /// outside_service_area_par1 sorts after the outofrbdiskdlg keys. In outo against outs, o comes
    /// before s.
    /// </summary>
    public const string fenladex_msi_outside_service_area_par1 = "fenladex_msi_outside_service_area_par1";
    /// <summary>
    /// phone_opt_dot and phone_req_dot are the last of the four opt and req pairs.
    /// </summary>
    public const string fenladex_msi_phone_opt_dot = "fenladex_msi_phone_opt_dot";
    public const string fenladex_msi_phone_req_dot = "fenladex_msi_phone_req_dot";
    public const string fenladex_msi_polish = "fenladex_msi_polish";
    public const string fenladex_msi_portuguese = "fenladex_msi_portuguese";
    /// <summary>
    /// preparedlg has the usual three keys. preparedlg_title and preparedlgtitle are separate.
    /// </summary>
    public const string fenladex_msi_preparedlg_title = "fenladex_msi_preparedlg_title";
    public const string fenladex_msi_preparedlgdescription = "fenladex_msi_preparedlgdescription";
    public const string fenladex_msi_preparedlgtitle = "fenladex_msi_preparedlgtitle";
    /// <summary>
    /// product_name_par1 and product_version_par1 differ only in their middle word. The separate
    /// key version_par1 further down has no product_ prefix.
    /// </summary>
    public const string fenladex_msi_product_name_par1 = "fenladex_msi_product_name_par1";
    public const string fenladex_msi_product_version_par1 = "fenladex_msi_product_version_par1";
    /// <summary>
    /// The progressdlg keys come in matching sets. progressdlgtext and progressdlgtitle each have
    /// five endings: changing, installing, removing, repairing and updating. A new ending needs a
    /// key in both sets, or code that builds one form from the other would produce a string with no
    /// matching field.
    /// </summary>
    public const string fenladex_msi_progressdlg_title = "fenladex_msi_progressdlg_title";
    public const string fenladex_msi_progressdlgprogressbar = "fenladex_msi_progressdlgprogressbar";
    public const string fenladex_msi_progressdlgstatuslabel = "fenladex_msi_progressdlgstatuslabel";
    public const string fenladex_msi_progressdlgtextchanging = "fenladex_msi_progressdlgtextchanging";
    public const string fenladex_msi_progressdlgtextinstalling = "fenladex_msi_progressdlgtextinstalling";
    public const string fenladex_msi_progressdlgtextremoving = "fenladex_msi_progressdlgtextremoving";
    public const string fenladex_msi_progressdlgtextrepairing = "fenladex_msi_progressdlgtextrepairing";
    public const string fenladex_msi_progressdlgtextupdating = "fenladex_msi_progressdlgtextupdating";
    public const string fenladex_msi_progressdlgtitlechanging = "fenladex_msi_progressdlgtitlechanging";
    public const string fenladex_msi_progressdlgtitleinstalling = "fenladex_msi_progressdlgtitleinstalling";
    public const string fenladex_msi_progressdlgtitleremoving = "fenladex_msi_progressdlgtitleremoving";
    public const string fenladex_msi_progressdlgtitlerepairing = "fenladex_msi_progressdlgtitlerepairing";
    public const string fenladex_msi_progressdlgtitleupdating = "fenladex_msi_progressdlgtitleupdating";
    /// <summary>
    /// Keys starting with progresstext, joined straight to the word that follows, form the largest
    /// group in the class. Many come in pairs where the second key is the first plus "template".
    /// For example, progresstextinstallfiles and progresstextinstallfilestemplate, where the
    /// shorter key sorts first because it is a prefix.
    /// </summary>
    public const string fenladex_msi_progresstextadvertise = "fenladex_msi_progresstextadvertise";
    public const string fenladex_msi_progresstextallocateregistryspace = "fenladex_msi_progresstextallocateregistryspace";
    public const string fenladex_msi_progresstextallocateregistryspacetemplate = "fenladex_msi_progresstextallocateregistryspacetemplate";
    /// <summary>
    /// Not every progresstext key has a template partner. Among those without one are advertise,
    /// ccpsearch, costfinalize, costinitialize, filecost, installodbc, installvalidate,
    /// launchconditions, processcomponents, publishproduct, removeodbc, rmccpsearch, setodbcfolders
    /// and unpublishproduct. Appending "template" to one of those gives a string with no field
    /// here.
    /// </summary>
    public const string fenladex_msi_progresstextappsearch = "fenladex_msi_progresstextappsearch";
    public const string fenladex_msi_progresstextappsearchtemplate = "fenladex_msi_progresstextappsearchtemplate";
    public const string fenladex_msi_progresstextbindimage = "fenladex_msi_progresstextbindimage";
    public const string fenladex_msi_progresstextbindimagetemplate = "fenladex_msi_progresstextbindimagetemplate";
    public const string fenladex_msi_progresstextccpsearch = "fenladex_msi_progresstextccpsearch";
    public const string fenladex_msi_progresstextcostfinalize = "fenladex_msi_progresstextcostfinalize";
    public const string fenladex_msi_progresstextcostinitialize = "fenladex_msi_progresstextcostinitialize";
    public const string fenladex_msi_progresstextcreatefolders = "fenladex_msi_progresstextcreatefolders";
    public const string fenladex_msi_progresstextcreatefolderstemplate = "fenladex_msi_progresstextcreatefolderstemplate";
    public const string fenladex_msi_progresstextcreateshortcuts = "fenladex_msi_progresstextcreateshortcuts";
    public const string fenladex_msi_progresstextcreateshortcutstemplate = "fenladex_msi_progresstextcreateshortcutstemplate";
    public const string fenladex_msi_progresstextdeleteservices = "fenladex_msi_progresstextdeleteservices";
    public const string fenladex_msi_progresstextdeleteservicestemplate = "fenladex_msi_progresstextdeleteservicestemplate";
    public const string fenladex_msi_progresstextduplicatefiles = "fenladex_msi_progresstextduplicatefiles";
    public const string fenladex_msi_progresstextduplicatefilestemplate = "fenladex_msi_progresstextduplicatefilestemplate";
    public const string fenladex_msi_progresstextfilecost = "fenladex_msi_progresstextfilecost";
    public const string fenladex_msi_progresstextfindrelatedproducts = "fenladex_msi_progresstextfindrelatedproducts";
    public const string fenladex_msi_progresstextfindrelatedproductstemplate = "fenladex_msi_progresstextfindrelatedproductstemplate";
    public const string fenladex_msi_progresstextgeneratescript = "fenladex_msi_progresstextgeneratescript";
    public const string fenladex_msi_progresstextgeneratescripttemplate = "fenladex_msi_progresstextgeneratescripttemplate";
    public const string fenladex_msi_progresstextinstalladminpackage = "fenladex_msi_progresstextinstalladminpackage";
    public const string fenladex_msi_progresstextinstalladminpackagetemplate = "fenladex_msi_progresstextinstalladminpackagetemplate";
    public const string fenladex_msi_progresstextinstallfiles = "fenladex_msi_progresstextinstallfiles";
    public const string fenladex_msi_progresstextinstallfilestemplate = "fenladex_msi_progresstextinstallfilestemplate";
    public const string fenladex_msi_progresstextinstallodbc = "fenladex_msi_progresstextinstallodbc";
    public const string fenladex_msi_progresstextinstallservices = "fenladex_msi_progresstextinstallservices";
    public const string fenladex_msi_progresstextinstallservicestemplate = "fenladex_msi_progresstextinstallservicestemplate";
    public const string fenladex_msi_progresstextinstallsfpcatalogfile = "fenladex_msi_progresstextinstallsfpcatalogfile";
    public const string fenladex_msi_progresstextinstallsfpcatalogfiletemplate = "fenladex_msi_progresstextinstallsfpcatalogfiletemplate";
    public const string fenladex_msi_progresstextinstallvalidate = "fenladex_msi_progresstextinstallvalidate";
    public const string fenladex_msi_progresstextlaunchconditions = "fenladex_msi_progresstextlaunchconditions";
    public const string fenladex_msi_progresstextmigratefeaturestates = "fenladex_msi_progresstextmigratefeaturestates";
    public const string fenladex_msi_progresstextmigratefeaturestatestemplate = "fenladex_msi_progresstextmigratefeaturestatestemplate";
    public const string fenladex_msi_progresstextmovefiles = "fenladex_msi_progresstextmovefiles";
    public const string fenladex_msi_progresstextmovefilestemplate = "fenladex_msi_progresstextmovefilestemplate";
    public const string fenladex_msi_progresstextmsipublishassemblies = "fenladex_msi_progresstextmsipublishassemblies";
    public const string fenladex_msi_progresstextmsipublishassembliestemplate = "fenladex_msi_progresstextmsipublishassembliestemplate";
    public const string fenladex_msi_progresstextmsiunpublishassemblies = "fenladex_msi_progresstextmsiunpublishassemblies";
    public const string fenladex_msi_progresstextmsiunpublishassembliestemplate = "fenladex_msi_progresstextmsiunpublishassembliestemplate";
    public const string fenladex_msi_progresstextpatchfiles = "fenladex_msi_progresstextpatchfiles";
    public const string fenladex_msi_progresstextpatchfilestemplate = "fenladex_msi_progresstextpatchfilestemplate";
    public const string fenladex_msi_progresstextprocesscomponents = "fenladex_msi_progresstextprocesscomponents";
    public const string fenladex_msi_progresstextpublishcomponents = "fenladex_msi_progresstextpublishcomponents";
    public const string fenladex_msi_progresstextpublishcomponentstemplate = "fenladex_msi_progresstextpublishcomponentstemplate";
    public const string fenladex_msi_progresstextpublishfeatures = "fenladex_msi_progresstextpublishfeatures";
    public const string fenladex_msi_progresstextpublishfeaturestemplate = "fenladex_msi_progresstextpublishfeaturestemplate";
    public const string fenladex_msi_progresstextpublishproduct = "fenladex_msi_progresstextpublishproduct";
    public const string fenladex_msi_progresstextregisterclassinfo = "fenladex_msi_progresstextregisterclassinfo";
    public const string fenladex_msi_progresstextregisterclassinfotemplate = "fenladex_msi_progresstextregisterclassinfotemplate";
    public const string fenladex_msi_progresstextregistercomplus = "fenladex_msi_progresstextregistercomplus";
    public const string fenladex_msi_progresstextregistercomplustemplate = "fenladex_msi_progresstextregistercomplustemplate";
    public const string fenladex_msi_progresstextregisterextensioninfo = "fenladex_msi_progresstextregisterextensioninfo";
    public const string fenladex_msi_progresstextregisterextensioninfotemplate = "fenladex_msi_progresstextregisterextensioninfotemplate";
    public const string fenladex_msi_progresstextregisterfonts = "fenladex_msi_progresstextregisterfonts";
    public const string fenladex_msi_progresstextregisterfontstemplate = "fenladex_msi_progresstextregisterfontstemplate";
    public const string fenladex_msi_progresstextregistermimeinfo = "fenladex_msi_progresstextregistermimeinfo";
    public const string fenladex_msi_progresstextregistermimeinfotemplate = "fenladex_msi_progresstextregistermimeinfotemplate";
    public const string fenladex_msi_progresstextregisterproduct = "fenladex_msi_progresstextregisterproduct";
    public const string fenladex_msi_progresstextregisterproducttemplate = "fenladex_msi_progresstextregisterproducttemplate";
    public const string fenladex_msi_progresstextregisterprogidinfo = "fenladex_msi_progresstextregisterprogidinfo";
    public const string fenladex_msi_progresstextregisterprogidinfotemplate = "fenladex_msi_progresstextregisterprogidinfotemplate";
    public const string fenladex_msi_progresstextregistertypelibraries = "fenladex_msi_progresstextregistertypelibraries";
    public const string fenladex_msi_progresstextregistertypelibrariestemplate = "fenladex_msi_progresstextregistertypelibrariestemplate";
    public const string fenladex_msi_progresstextregisteruser = "fenladex_msi_progresstextregisteruser";
    public const string fenladex_msi_progresstextregisterusertemplate = "fenladex_msi_progresstextregisterusertemplate";
    public const string fenladex_msi_progresstextremoveduplicatefiles = "fenladex_msi_progresstextremoveduplicatefiles";
    public const string fenladex_msi_progresstextremoveduplicatefilestemplate = "fenladex_msi_progresstextremoveduplicatefilestemplate";
    public const string fenladex_msi_progresstextremoveenvironmentstrings = "fenladex_msi_progresstextremoveenvironmentstrings";
    public const string fenladex_msi_progresstextremoveenvironmentstringstemplate = "fenladex_msi_progresstextremoveenvironmentstringstemplate";
    public const string fenladex_msi_progresstextremoveexistingproducts = "fenladex_msi_progresstextremoveexistingproducts";
    public const string fenladex_msi_progresstextremoveexistingproductstemplate = "fenladex_msi_progresstextremoveexistingproductstemplate";
    public const string fenladex_msi_progresstextremovefiles = "fenladex_msi_progresstextremovefiles";
    public const string fenladex_msi_progresstextremovefilestemplate = "fenladex_msi_progresstextremovefilestemplate";
    public const string fenladex_msi_progresstextremovefolders = "fenladex_msi_progresstextremovefolders";
    public const string fenladex_msi_progresstextremovefolderstemplate = "fenladex_msi_progresstextremovefolderstemplate";
    public const string fenladex_msi_progresstextremoveinivalues = "fenladex_msi_progresstextremoveinivalues";
    public const string fenladex_msi_progresstextremoveinivaluestemplate = "fenladex_msi_progresstextremoveinivaluestemplate";
    public const string fenladex_msi_progresstextremoveodbc = "fenladex_msi_progresstextremoveodbc";
    public const string fenladex_msi_progresstextremoveregistryvalues = "fenladex_msi_progresstextremoveregistryvalues";
    public const string fenladex_msi_progresstextremoveregistryvaluestemplate = "fenladex_msi_progresstextremoveregistryvaluestemplate";
    public const string fenladex_msi_progresstextremoveshortcuts = "fenladex_msi_progresstextremoveshortcuts";
    public const string fenladex_msi_progresstextremoveshortcutstemplate = "fenladex_msi_progresstextremoveshortcutstemplate";
    /// <summary>
    /// rmccpsearch sorts among the r keys, after removeshortcutstemplate, because in re against rm,
    /// e comes before m. It is a separate key from progresstextccpsearch.
    /// </summary>
    public const string fenladex_msi_progresstextrmccpsearch = "fenladex_msi_progresstextrmccpsearch";
    /// <summary>
    /// progresstextrollback and progresstextrollbackcleanup are different keys, and each has its
    /// own template key. Ordinal order places rollback, rollbackcleanup, rollbackcleanuptemplate
    /// and then rollbacktemplate. At the character after rollback, c sorts before t, so both
    /// cleanup keys come before rollbacktemplate.
    /// </summary>
    public const string fenladex_msi_progresstextrollback = "fenladex_msi_progresstextrollback";
    public const string fenladex_msi_progresstextrollbackcleanup = "fenladex_msi_progresstextrollbackcleanup";
    public const string fenladex_msi_progresstextrollbackcleanuptemplate = "fenladex_msi_progresstextrollbackcleanuptemplate";
    public const string fenladex_msi_progresstextrollbacktemplate = "fenladex_msi_progresstextrollbacktemplate";
    /// <summary>
    /// selfregmodules and selfunregmodules are separate keys, and each has a template key. In selfr
    /// against selfu, r comes first.
    /// </summary>
    public const string fenladex_msi_progresstextselfregmodules = "fenladex_msi_progresstextselfregmodules";
    public const string fenladex_msi_progresstextselfregmodulestemplate = "fenladex_msi_progresstextselfregmodulestemplate";
    public const string fenladex_msi_progresstextselfunregmodules = "fenladex_msi_progresstextselfunregmodules";
    public const string fenladex_msi_progresstextselfunregmodulestemplate = "fenladex_msi_progresstextselfunregmodulestemplate";
    public const string fenladex_msi_progresstextsetodbcfolders = "fenladex_msi_progresstextsetodbcfolders";
    public const string fenladex_msi_progresstextstartservices = "fenladex_msi_progresstextstartservices";
    public const string fenladex_msi_progresstextstartservicestemplate = "fenladex_msi_progresstextstartservicestemplate";
    public const string fenladex_msi_progresstextstopservices = "fenladex_msi_progresstextstopservices";
    public const string fenladex_msi_progresstextstopservicestemplate = "fenladex_msi_progresstextstopservicestemplate";
    public const string fenladex_msi_progresstextunmovefiles = "fenladex_msi_progresstextunmovefiles";
    public const string fenladex_msi_progresstextunmovefilestemplate = "fenladex_msi_progresstextunmovefilestemplate";
    public const string fenladex_msi_progresstextunpublishcomponents = "fenladex_msi_progresstextunpublishcomponents";
    public const string fenladex_msi_progresstextunpublishcomponentstemplate = "fenladex_msi_progresstextunpublishcomponentstemplate";
    public const string fenladex_msi_progresstextunpublishfeatures = "fenladex_msi_progresstextunpublishfeatures";
    public const string fenladex_msi_progresstextunpublishfeaturestemplate = "fenladex_msi_progresstextunpublishfeaturestemplate";
    public const string fenladex_msi_progresstextunpublishproduct = "fenladex_msi_progresstextunpublishproduct";
    /// <summary>
    /// The progresstextunregister keys mirror the progresstextregister keys above for classinfo,
    /// complus, extensioninfo, fonts, mimeinfo, progidinfo and typelibraries.
    /// progresstextregisterproduct and progresstextregisteruser have no progresstextunregister
    /// counterpart here.
    /// </summary>
    public const string fenladex_msi_progresstextunregisterclassinfo = "fenladex_msi_progresstextunregisterclassinfo";
    public const string fenladex_msi_progresstextunregisterclassinfotemplate = "fenladex_msi_progresstextunregisterclassinfotemplate";
    public const string fenladex_msi_progresstextunregistercomplus = "fenladex_msi_progresstextunregistercomplus";
    public const string fenladex_msi_progresstextunregistercomplustemplate = "fenladex_msi_progresstextunregistercomplustemplate";
    public const string fenladex_msi_progresstextunregisterextensioninfo = "fenladex_msi_progresstextunregisterextensioninfo";
    public const string fenladex_msi_progresstextunregisterextensioninfotemplate = "fenladex_msi_progresstextunregisterextensioninfotemplate";
    public const string fenladex_msi_progresstextunregisterfonts = "fenladex_msi_progresstextunregisterfonts";
    public const string fenladex_msi_progresstextunregisterfontstemplate = "fenladex_msi_progresstextunregisterfontstemplate";
    public const string fenladex_msi_progresstextunregistermimeinfo = "fenladex_msi_progresstextunregistermimeinfo";
    public const string fenladex_msi_progresstextunregistermimeinfotemplate = "fenladex_msi_progresstextunregistermimeinfotemplate";
    public const string fenladex_msi_progresstextunregisterprogidinfo = "fenladex_msi_progresstextunregisterprogidinfo";
    public const string fenladex_msi_progresstextunregisterprogidinfotemplate = "fenladex_msi_progresstextunregisterprogidinfotemplate";
    public const string fenladex_msi_progresstextunregistertypelibraries = "fenladex_msi_progresstextunregistertypelibraries";
    public const string fenladex_msi_progresstextunregistertypelibrariestemplate = "fenladex_msi_progresstextunregistertypelibrariestemplate";
    public const string fenladex_msi_progresstextwriteenvironmentstrings = "fenladex_msi_progresstextwriteenvironmentstrings";
    public const string fenladex_msi_progresstextwriteenvironmentstringstemplate = "fenladex_msi_progresstextwriteenvironmentstringstemplate";
    public const string fenladex_msi_progresstextwriteinivalues = "fenladex_msi_progresstextwriteinivalues";
    public const string fenladex_msi_progresstextwriteinivaluestemplate = "fenladex_msi_progresstextwriteinivaluestemplate";
    public const string fenladex_msi_progresstextwriteregistryvalues = "fenladex_msi_progresstextwriteregistryvalues";
    public const string fenladex_msi_progresstextwriteregistryvaluestemplate = "fenladex_msi_progresstextwriteregistryvaluestemplate";
    /// <summary>
    /// The resumedlg group has four keys, _title, description, install and title.
    /// </summary>
    public const string fenladex_msi_resumedlg_title = "fenladex_msi_resumedlg_title";
    public const string fenladex_msi_resumedlgdescription = "fenladex_msi_resumedlgdescription";
    public const string fenladex_msi_resumedlginstall = "fenladex_msi_resumedlginstall";
    public const string fenladex_msi_resumedlgtitle = "fenladex_msi_resumedlgtitle";
    public const string fenladex_msi_russian = "fenladex_msi_russian";
    /// <summary>
    /// The setuptypedlg group has button, buttontooltip and text keys for each of complete, custom
    /// and typical, plus _title, description and title.
    /// </summary>
    public const string fenladex_msi_setuptypedlg_title = "fenladex_msi_setuptypedlg_title";
    public const string fenladex_msi_setuptypedlgcompletebutton = "fenladex_msi_setuptypedlgcompletebutton";
    public const string fenladex_msi_setuptypedlgcompletebuttontooltip = "fenladex_msi_setuptypedlgcompletebuttontooltip";
    public const string fenladex_msi_setuptypedlgcompletetext = "fenladex_msi_setuptypedlgcompletetext";
    public const string fenladex_msi_setuptypedlgcustombutton = "fenladex_msi_setuptypedlgcustombutton";
    public const string fenladex_msi_setuptypedlgcustombuttontooltip = "fenladex_msi_setuptypedlgcustombuttontooltip";
    public const string fenladex_msi_setuptypedlgcustomtext = "fenladex_msi_setuptypedlgcustomtext";
    public const string fenladex_msi_setuptypedlgdescription = "fenladex_msi_setuptypedlgdescription";
    public const string fenladex_msi_setuptypedlgtitle = "fenladex_msi_setuptypedlgtitle";
    public const string fenladex_msi_setuptypedlgtypicalbutton = "fenladex_msi_setuptypedlgtypicalbutton";
    public const string fenladex_msi_setuptypedlgtypicalbuttontooltip = "fenladex_msi_setuptypedlgtypicalbuttontooltip";
    public const string fenladex_msi_setuptypedlgtypicaltext = "fenladex_msi_setuptypedlgtypicaltext";
    /// <summary>
    /// skip, spanish, support and support_url are plain keys here. support_url is support plus
    /// "_url", and both are separate fields.
    /// </summary>
    public const string fenladex_msi_skip = "fenladex_msi_skip";
    public const string fenladex_msi_spanish = "fenladex_msi_spanish";
    public const string fenladex_msi_support = "fenladex_msi_support";
    public const string fenladex_msi_support_url = "fenladex_msi_support_url";
    public const string fenladex_msi_swedish = "fenladex_msi_swedish";
    /// <summary>
    /// time_zone_par1 and timezone_par1 are two distinct keys that differ only by an underscore.
    /// Ordinal order puts time_zone first, because the underscore sorts before z. A caller has to
    /// choose one spelling, since neither value matches the other.
    /// </summary>
    public const string fenladex_msi_time_zone_par1 = "fenladex_msi_time_zone_par1";
    public const string fenladex_msi_timezone_par1 = "fenladex_msi_timezone_par1";
    /// <summary>
    /// uac_warning1 and uac_warning2 differ only in the final digit.
    /// </summary>
    public const string fenladex_msi_uac_warning1 = "fenladex_msi_uac_warning1";
    public const string fenladex_msi_uac_warning2 = "fenladex_msi_uac_warning2";
    /// <summary>
    /// The uitext keys start with the unit keys bytes, gb, kb and mb, in ordinal order rather than
    /// by size.
    /// </summary>
    public const string fenladex_msi_uitextbytes = "fenladex_msi_uitextbytes";
    public const string fenladex_msi_uitextgb = "fenladex_msi_uitextgb";
    public const string fenladex_msi_uitextkb = "fenladex_msi_uitextkb";
    public const string fenladex_msi_uitextmb = "fenladex_msi_uitextmb";
    /// <summary>
    /// uitextmenu keys cover absent, advertise, allcd, alllocal, allnetwork, cd, local and network.
    /// The all forms sort after advertise because in ad against al, d comes before l.
    /// </summary>
    public const string fenladex_msi_uitextmenuabsent = "fenladex_msi_uitextmenuabsent";
    public const string fenladex_msi_uitextmenuadvertise = "fenladex_msi_uitextmenuadvertise";
    public const string fenladex_msi_uitextmenuallcd = "fenladex_msi_uitextmenuallcd";
    public const string fenladex_msi_uitextmenualllocal = "fenladex_msi_uitextmenualllocal";
    public const string fenladex_msi_uitextmenuallnetwork = "fenladex_msi_uitextmenuallnetwork";
    public const string fenladex_msi_uitextmenucd = "fenladex_msi_uitextmenucd";
    public const string fenladex_msi_uitextmenulocal = "fenladex_msi_uitextmenulocal";
    public const string fenladex_msi_uitextmenunetwork = "fenladex_msi_uitextmenunetwork";
    public const string fenladex_msi_uitextnewfolder = "fenladex_msi_uitextnewfolder";
    public const string fenladex_msi_uitextscriptinprogress = "fenladex_msi_uitextscriptinprogress";
    /// <summary>
    /// The uitextsel keys join a first word and a second word, both taken from absent, advertise,
    /// cd, local and network. Not every pair exists. For example, there is no uitextselcdnetwork or
    /// uitextselnetworkcd key here, so building a key from two words can give a string with no
    /// field.
    /// </summary>
    public const string fenladex_msi_uitextselabsentabsent = "fenladex_msi_uitextselabsentabsent";
    public const string fenladex_msi_uitextselabsentadvertise = "fenladex_msi_uitextselabsentadvertise";
    public const string fenladex_msi_uitextselabsentcd = "fenladex_msi_uitextselabsentcd";
    public const string fenladex_msi_uitextselabsentlocal = "fenladex_msi_uitextselabsentlocal";
    public const string fenladex_msi_uitextselabsentnetwork = "fenladex_msi_uitextselabsentnetwork";
    public const string fenladex_msi_uitextseladvertiseabsent = "fenladex_msi_uitextseladvertiseabsent";
    public const string fenladex_msi_uitextseladvertiseadvertise = "fenladex_msi_uitextseladvertiseadvertise";
    public const string fenladex_msi_uitextseladvertisecd = "fenladex_msi_uitextseladvertisecd";
    public const string fenladex_msi_uitextseladvertiselocal = "fenladex_msi_uitextseladvertiselocal";
    public const string fenladex_msi_uitextseladvertisenetwork = "fenladex_msi_uitextseladvertisenetwork";
    public const string fenladex_msi_uitextselcdabsent = "fenladex_msi_uitextselcdabsent";
    public const string fenladex_msi_uitextselcdadvertise = "fenladex_msi_uitextselcdadvertise";
    public const string fenladex_msi_uitextselcdcd = "fenladex_msi_uitextselcdcd";
    public const string fenladex_msi_uitextselcdlocal = "fenladex_msi_uitextselcdlocal";
    /// <summary>
    /// uitextselchildcostneg and uitextselchildcostpos, and the parentcost keys below, end in neg
    /// or pos. The parentcost keys combine two of these endings, such as negneg and pospos, and all
    /// four combinations exist.
    /// </summary>
    public const string fenladex_msi_uitextselchildcostneg = "fenladex_msi_uitextselchildcostneg";
    public const string fenladex_msi_uitextselchildcostpos = "fenladex_msi_uitextselchildcostpos";
    public const string fenladex_msi_uitextselcostpending = "fenladex_msi_uitextselcostpending";
    public const string fenladex_msi_uitextsellocalabsent = "fenladex_msi_uitextsellocalabsent";
    public const string fenladex_msi_uitextsellocaladvertise = "fenladex_msi_uitextsellocaladvertise";
    public const string fenladex_msi_uitextsellocalcd = "fenladex_msi_uitextsellocalcd";
    public const string fenladex_msi_uitextsellocallocal = "fenladex_msi_uitextsellocallocal";
    public const string fenladex_msi_uitextsellocalnetwork = "fenladex_msi_uitextsellocalnetwork";
    public const string fenladex_msi_uitextselnetworkabsent = "fenladex_msi_uitextselnetworkabsent";
    public const string fenladex_msi_uitextselnetworkadvertise = "fenladex_msi_uitextselnetworkadvertise";
    public const string fenladex_msi_uitextselnetworklocal = "fenladex_msi_uitextselnetworklocal";
    public const string fenladex_msi_uitextselnetworknetwork = "fenladex_msi_uitextselnetworknetwork";
    public const string fenladex_msi_uitextselparentcostnegneg = "fenladex_msi_uitextselparentcostnegneg";
    public const string fenladex_msi_uitextselparentcostnegpos = "fenladex_msi_uitextselparentcostnegpos";
    public const string fenladex_msi_uitextselparentcostposneg = "fenladex_msi_uitextselparentcostposneg";
    public const string fenladex_msi_uitextselparentcostpospos = "fenladex_msi_uitextselparentcostpospos";
    /// <summary>
    /// uitexttimeremaining and the uitextvolumecost keys, available, difference, required, size and
    /// volume, close the uitext group in ordinal order.
    /// </summary>
    public const string fenladex_msi_uitexttimeremaining = "fenladex_msi_uitexttimeremaining";
    public const string fenladex_msi_uitextvolumecostavailable = "fenladex_msi_uitextvolumecostavailable";
    public const string fenladex_msi_uitextvolumecostdifference = "fenladex_msi_uitextvolumecostdifference";
    public const string fenladex_msi_uitextvolumecostrequired = "fenladex_msi_uitextvolumecostrequired";
    public const string fenladex_msi_uitextvolumecostsize = "fenladex_msi_uitextvolumecostsize";
    public const string fenladex_msi_uitextvolumecostvolume = "fenladex_msi_uitextvolumecostvolume";
    /// <summary>
    /// unknown, user_data and user_par1 come before the userexit keys, because the underscore after
    /// user sorts before the letter e.
    /// </summary>
    public const string fenladex_msi_unknown = "fenladex_msi_unknown";
    public const string fenladex_msi_user_data = "fenladex_msi_user_data";
    public const string fenladex_msi_user_par1 = "fenladex_msi_user_par1";
    /// <summary>
    /// The userexit group has _title, description1, description2 and title. The numbered keys are
    /// separate, as with fatalerrordescription1 and fatalerrordescription2.
    /// </summary>
    public const string fenladex_msi_userexit_title = "fenladex_msi_userexit_title";
    public const string fenladex_msi_userexitdescription1 = "fenladex_msi_userexitdescription1";
    public const string fenladex_msi_userexitdescription2 = "fenladex_msi_userexitdescription2";
    public const string fenladex_msi_userexittitle = "fenladex_msi_userexittitle";
    /// <summary>
    /// The verifyreadydlg group has a base key, a text key and a title key for each of change,
    /// install, remove, repair and update, plus the group's own _title key.
    /// </summary>
    public const string fenladex_msi_verifyreadydlg_title = "fenladex_msi_verifyreadydlg_title";
    public const string fenladex_msi_verifyreadydlgchange = "fenladex_msi_verifyreadydlgchange";
    public const string fenladex_msi_verifyreadydlgchangetext = "fenladex_msi_verifyreadydlgchangetext";
    public const string fenladex_msi_verifyreadydlgchangetitle = "fenladex_msi_verifyreadydlgchangetitle";
    public const string fenladex_msi_verifyreadydlginstall = "fenladex_msi_verifyreadydlginstall";
    public const string fenladex_msi_verifyreadydlginstalltext = "fenladex_msi_verifyreadydlginstalltext";
    public const string fenladex_msi_verifyreadydlginstalltitle = "fenladex_msi_verifyreadydlginstalltitle";
    public const string fenladex_msi_verifyreadydlgremove = "fenladex_msi_verifyreadydlgremove";
    public const string fenladex_msi_verifyreadydlgremovetext = "fenladex_msi_verifyreadydlgremovetext";
    public const string fenladex_msi_verifyreadydlgremovetitle = "fenladex_msi_verifyreadydlgremovetitle";
    public const string fenladex_msi_verifyreadydlgrepair = "fenladex_msi_verifyreadydlgrepair";
    public const string fenladex_msi_verifyreadydlgrepairtext = "fenladex_msi_verifyreadydlgrepairtext";
    public const string fenladex_msi_verifyreadydlgrepairtitle = "fenladex_msi_verifyreadydlgrepairtitle";
    public const string fenladex_msi_verifyreadydlgupdate = "fenladex_msi_verifyreadydlgupdate";
    public const string fenladex_msi_verifyreadydlgupdatetext = "fenladex_msi_verifyreadydlgupdatetext";
    public const string fenladex_msi_verifyreadydlgupdatetitle = "fenladex_msi_verifyreadydlgupdatetitle";
    /// <summary>
    /// version_info and version_par1 are separate keys under version. Because i sorts before p,
    /// version_info comes first.
    /// </summary>
    public const string fenladex_msi_version_info = "fenladex_msi_version_info";
    public const string fenladex_msi_version_par1 = "fenladex_msi_version_par1";
    /// <summary>
    /// viewlog and viewtrace are two plain keys with no suffix.
    /// </summary>
    public const string fenladex_msi_viewlog = "fenladex_msi_viewlog";
    public const string fenladex_msi_viewtrace = "fenladex_msi_viewtrace";
    /// <summary>
    /// vstor_runtimev_issue and vstor_v_issue each have a _txt partner, the same pattern as
    /// configuration_issue. runtimev sorts before v_ because r comes before v.
    /// </summary>
    public const string fenladex_msi_vstor_runtimev_issue = "fenladex_msi_vstor_runtimev_issue";
    public const string fenladex_msi_vstor_runtimev_issue_txt = "fenladex_msi_vstor_runtimev_issue_txt";
    public const string fenladex_msi_vstor_v_issue = "fenladex_msi_vstor_v_issue";
    public const string fenladex_msi_vstor_v_issue_txt = "fenladex_msi_vstor_v_issue_txt";
    /// <summary>
    /// The waitforcostingdlg group has four keys, _title, icontooltip, return and text.
    /// </summary>
    public const string fenladex_msi_waitforcostingdlg_title = "fenladex_msi_waitforcostingdlg_title";
    public const string fenladex_msi_waitforcostingdlgicontooltip = "fenladex_msi_waitforcostingdlgicontooltip";
    public const string fenladex_msi_waitforcostingdlgreturn = "fenladex_msi_waitforcostingdlgreturn";
    public const string fenladex_msi_waitforcostingdlgtext = "fenladex_msi_waitforcostingdlgtext";
    /// <summary>
    /// welcomedlg_title sorts before welcomedlgdescription. At the character after welcomedlg, the
    /// underscore has a lower code than the letter d, so the underscore key comes first.
    /// </summary>
    public const string fenladex_msi_welcomedlg_title = "fenladex_msi_welcomedlg_title";
    public const string fenladex_msi_welcomedlgdescription = "fenladex_msi_welcomedlgdescription";
    public const string fenladex_msi_welcomedlgtitle = "fenladex_msi_welcomedlgtitle";
    /// <summary>
    /// The welcomeeuladlg group ends with an update key. welcomeupdatedlgdescriptionupdate, on the
    /// next line after that group, starts with welcomeupdate and so is not part of the group.
    /// </summary>
    public const string fenladex_msi_welcomeeuladlg_title = "fenladex_msi_welcomeeuladlg_title";
    public const string fenladex_msi_welcomeeuladlginstall = "fenladex_msi_welcomeeuladlginstall";
    public const string fenladex_msi_welcomeeuladlglicenseacceptedcheckbox = "fenladex_msi_welcomeeuladlglicenseacceptedcheckbox";
    public const string fenladex_msi_welcomeeuladlgtitle = "fenladex_msi_welcomeeuladlgtitle";
    public const string fenladex_msi_welcomeeuladlgupdate = "fenladex_msi_welcomeeuladlgupdate";
    public const string fenladex_msi_welcomeupdatedlgdescriptionupdate = "fenladex_msi_welcomeupdatedlgdescriptionupdate";
    /// <summary>
    /// The wixui keys are back, cancel, finish, ignore, next, no, ok, print, retry and yes, ten
    /// keys in all. Each joins wixui straight to the word, so wixui_next or wixuiNext would not
    /// match any field.
    /// </summary>
    public const string fenladex_msi_wixuiback = "fenladex_msi_wixuiback";
    public const string fenladex_msi_wixuicancel = "fenladex_msi_wixuicancel";
    public const string fenladex_msi_wixuifinish = "fenladex_msi_wixuifinish";
    public const string fenladex_msi_wixuiignore = "fenladex_msi_wixuiignore";
    public const string fenladex_msi_wixuinext = "fenladex_msi_wixuinext";
    public const string fenladex_msi_wixuino = "fenladex_msi_wixuino";
    public const string fenladex_msi_wixuiok = "fenladex_msi_wixuiok";
    public const string fenladex_msi_wixuiprint = "fenladex_msi_wixuiprint";
    public const string fenladex_msi_wixuiretry = "fenladex_msi_wixuiretry";
    public const string fenladex_msi_wixuiyes = "fenladex_msi_wixuiyes";
    /// <summary>
    /// your_bus_emailaddr uses the same word as bus_emailaddr near the top but is a separate key.
    /// The your_ keys here don't have the opt_ infix, so each differs from its opt_your_
    /// counterpart above.
    /// </summary>
    public const string fenladex_msi_your_bus_emailaddr = "fenladex_msi_your_bus_emailaddr";
    public const string fenladex_msi_your_busphone_number = "fenladex_msi_your_busphone_number";
    /// <summary>
    /// The hint keys add "_hint" to your_busphone_number, your_first_name and your_last_name. Each
    /// base key and its hint key are separate, and the base key sorts first because it is a prefix.
    /// </summary>
    public const string fenladex_msi_your_busphone_number_hint = "fenladex_msi_your_busphone_number_hint";
    public const string fenladex_msi_your_first_name = "fenladex_msi_your_first_name";
    public const string fenladex_msi_your_first_name_hint = "fenladex_msi_your_first_name_hint";
    public const string fenladex_msi_your_last_name = "fenladex_msi_your_last_name";
    /// <summary>
    /// your_last_name_hint is the last field in the class. A new key can go anywhere in the class
    /// body, since field order has no effect on any value. Its name and its value must match
    /// exactly to keep the rule that each value spells its field name.
    /// </summary>
    public const string fenladex_msi_your_last_name_hint = "fenladex_msi_your_last_name_hint";
}
