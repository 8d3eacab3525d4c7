/*
 * Builds a process-wide catalogue of license module definitions the first time it is needed, and
 * answers lookups against it. Each public accessor first calls ReadLicenseModules. That method
 * uses a flag and a lock so the long run of _AddSafe calls completes at most once; after that,
 * calls return at once. _AddSafe writes each definition into a dictionary keyed by code and into a
 * list kept in insertion order, so both always hold the same set. The conversion method maps a
 * module code to its crypto licensing feature number. It returns null when the definition has no
 * number and throws when the code is not registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

/// <summary>
/// Generic constants distributed with the application.
/// </summary>
public partial class LicenseConstants
{
    /// <summary>
    /// Developer license contract code.
    /// </summary>
    public const String DEVELOPER_LICENSE_CONTRACT_CODE = "L140756761";

    #region Modules

    /// <summary>
    /// Module code for license.
    /// </summary>
    private static readonly Dictionary<String, LicenseModule> _LICENSE_MODULES = new Dictionary<string, LicenseModule>();

    /// <summary>
    /// Module code for license.
    /// </summary>
    private static readonly List<LicenseModule> _LICENSE_MODULES_LIST = new List<LicenseModule>();

    /// <summary>
    /// Access to all module codes.
    /// </summary>
    /// <returns>Module definitions.</returns>
    public static Dictionary<String, LicenseModule> GetLicenseModules(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Fills the shared collections on the first call. Later calls only check a flag, so every
      // accessor can call this without a real cost.
      ReadLicenseModules(owner, executionOptions);

      // Returns the static dictionary itself, not a copy, so a caller that adds or removes keys
      // changes what every later caller sees. It uses the default ordinal, case-sensitive string
      // comparer. Its enumeration order is not promised to follow the order of registration.
      return _LICENSE_MODULES;
    }

    /// <summary>
    /// Access to all module codes.
    /// </summary>
    /// <returns>Module definitions.</returns>
    public static List<LicenseModule> GetLicenseModulesList(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same lazy fill as the dictionary accessor. Both accessors expose the one catalogue, so
        // whichever is called first triggers the load.
        ReadLicenseModules(owner, executionOptions);
        // Returns the shared list itself. It holds the definitions in the exact order of the
        // _AddSafe calls below: index 0 is the first registered entry, index 1 the next, and so
        // on. Callers that need a stable display order should read this rather than the
        // dictionary.
        return _LICENSE_MODULES_LIST;
    }

    /// <summary>
    /// Set to true only as the last step inside the lock, after every definition has been added.
    /// The unlocked check in ReadLicenseModules reads it to skip the lock once loading has
    /// finished.
    /// </summary>
    private static Boolean _licenseModulesRead = false;
    /// <summary>
    /// A private lock object, so no outside code can take the same monitor and block or interleave
    /// with the load.
    /// </summary>
    private static Object _licenseModulesReadLock = new Object();

    /// <summary>
    /// Registers one definition in both collections. It is only called from inside the lock in
    /// ReadLicenseModules, which keeps the unsynchronized Dictionary and List writes from
    /// overlapping.
    /// </summary>
    private static void _AddSafe(LicenseModule newLicense)
    {
        // The dictionary insert runs first because Dictionary.Add throws ArgumentException on a
        // duplicate code and ArgumentNullException on a null code. A throw here leaves the list
        // untouched, so both collections keep the same count.
        _LICENSE_MODULES.Add(newLicense.Code, newLicense);
        // Appended only after the keyed insert succeeded, so list position reflects call order and
        // every list item also has a dictionary key.
        _LICENSE_MODULES_LIST.Add(newLicense);
    }

    /// <summary>
    /// Loads every definition once. If any _AddSafe call throws, the flag is never set and the
    /// entries added before the failure stay in both collections. The next call then starts again
    /// from the first entry, and its Add throws on that already-present code.
    /// </summary>
    private static void ReadLicenseModules(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Fast path: once the flag is true the catalogue is complete and no lock is taken.
        if (_licenseModulesRead)
        {
            return;
        }

        // Only one thread at a time runs the registration sequence. Others block here until it
        // finishes, then leave through the second check.
        lock (_licenseModulesReadLock)
        {
            // Second try, may have been initialized in another thread.
            if (_licenseModulesRead)
            {
                // Leaving here matters: running the sequence a second time would make the very
                // first Add throw, because its code is already a key.
                return;
            }

        // Feature 194 of type VARIOUS is grouped under the DraritixSql category. generalFeature
        // holds plain text, while generalFeatureRes holds the same idea as a {res:...} token.
        _AddSafe(new LicenseModule(
        code: "AllowAnsiSqlConnectionPooling",
        cryptoLicensingFeature: 194,
        type: "VARIOUS",
        alias: "ansisqlconnpool",
        opDataLabelResource: 43278,
        name: "ANSI SQL Connection Pooling",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "ANSI SQL Connection Pooling",
        generalFeatureRes: "{res:fenladex_ansi_sql_connection_pooling}"));

    // VARIOUS entry with feature 209 and category Product. It pairs with the next entry, whose
    // feature and label resource numbers are each one higher.
    _AddSafe(new LicenseModule(
        code: "AllowDmsOpenFile",
        cryptoLicensingFeature: 209,
        type: "VARIOUS",
        alias: "dmsopenfile",
        opDataLabelResource: 50828,
        name: "Open file from DMS",
        imageUrl: "",
        category: "Product",
        generalFeature: "DMS Open File",
        generalFeatureRes: "{res:fenladex_dms_open_file}"));

    // Feature 210 and label resource 50829, both one above the preceding entry. The alias
    // "dmssavefile" is the short name stored with it.
    _AddSafe(new LicenseModule(
        code: "AllowDmsSaveFile",
        cryptoLicensingFeature: 210,
        type: "VARIOUS",
        alias: "dmssavefile",
        opDataLabelResource: 50829,
        name: "Save file to DMS",
        imageUrl: "",
        category: "Product",
        generalFeature: "DMS Save File",
        generalFeatureRes: "{res:fenladex_dms_save_file}"));

    // General-category VARIOUS entry with feature 331. A later PROV entry carries the same number.
    // Because only the code is a key, both register, and the conversion method returns 331 for
    // either code.
    _AddSafe(new LicenseModule(
        code: "ConnectToExactOnlinePremiumAzureDatabase",
        cryptoLicensingFeature: 331,
        type: "VARIOUS",
        alias: "licextpremaz",
        opDataLabelResource: 78434,
        name: "Connect to Exact Online Premium Azure database",
        imageUrl: "",
        category: "General",
        generalFeature: "Allow connect to Exact Online Premium Azure database",
        generalFeatureRes: "{res:fenladex_allow_connect_eolsub_premdb}"));

    // Feature 291 with label resource 64669. Its general-feature resource token has the same
    // eolsub prefix as the neighbouring entries, which differ only in their suffix.
    _AddSafe(new LicenseModule(
        code: "ConnectToExactOnlineSubscriptionAccountant",
        cryptoLicensingFeature: 291,
        type: "VARIOUS",
        alias: "licextsubacc",
        opDataLabelResource: 64669,
        name: "Connect to Exact Online accountant subscription (non-Premium)",
        imageUrl: "",
        category: "General",
        generalFeature: "Allow connect to Exact Online subscription for Accountant",
        generalFeatureRes: "{res:fenladex_allow_connect_eolsub_accountant}"));

    // Feature 292, one above the previous entry, while its label resource 64668 is one lower.
    // Neither number is derived from the other.
    _AddSafe(new LicenseModule(
        code: "ConnectToExactOnlineSubscriptionEntrepreneur",
        cryptoLicensingFeature: 292,
        type: "VARIOUS",
        alias: "licextsubent",
        opDataLabelResource: 64668,
        name: "Connect to Exact Online entrepreneur subscription (non-Premium)",
        imageUrl: "",
        category: "General",
        generalFeature: "Allow connect to Exact Online subscription for Entrepreneur",
        generalFeatureRes: "{res:fenladex_allow_connect_eolsub_entrepreneur}"));

    // Feature 330, directly below the 331 used by the Azure database entry above. Category
    // General, type VARIOUS.
    _AddSafe(new LicenseModule(
        code: "ConnectToExactOnlineSubscriptionPremium",
        cryptoLicensingFeature: 330,
        type: "VARIOUS",
        alias: "licextsubprem",
        opDataLabelResource: 78432,
        name: "Connect to Exact Online Premium subscription",
        imageUrl: "",
        category: "General",
        generalFeature: "Allow connect to Exact Online Premium subscription",
        generalFeatureRes: "{res:fenladex_allow_connect_eolsub_premium}"));

    // Feature 383, the highest number among the VARIOUS entries here. Its alias "licextoem"
    // belongs to the same licext family as the connection entries before it.
    _AddSafe(new LicenseModule(
        code: "ConnectAsOem",
        cryptoLicensingFeature: 383,
        type: "VARIOUS",
        alias: "licextoem",
        opDataLabelResource: 60767,
        name: "Is OEM product",
        imageUrl: "",
        category: "General",
        generalFeature: "Allow OEM use to process 3rd party data",
        generalFeatureRes: "{res:fenladex_allow_connect_as_oem}"));

    // First of the COUNTRY entries. generalFeatureRes puts a {res:...} token for the country name
    // before a fixed suffix, so only the country part is a token while the suffix stays literal
    // text.
    _AddSafe(new LicenseModule(
        code: "CountryBeExactOnline",
        cryptoLicensingFeature: 182,
        type: "COUNTRY",
        alias: "be-eol",
        opDataLabelResource: 41389,
        name: "Exact Online Belgium",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-be-logo-128x128.png",
        category: "Country",
        generalFeature: "Belgium - Exact Online",
        generalFeatureRes: "{res:fenladex_country_belgium} - Exact Online"));

    // COUNTRY entry with feature 183 and alias "de-eol". Alias prefix and code part are the same
    // country letters.
    _AddSafe(new LicenseModule(
        code: "CountryDeExactOnline",
        cryptoLicensingFeature: 183,
        type: "COUNTRY",
        alias: "de-eol",
        opDataLabelResource: 41390,
        name: "Exact Online Germany",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-de-logo-128x128.png",
        category: "Country",
        generalFeature: "Germany - Exact Online",
        generalFeatureRes: "{res:fenladex_country_germany} - Exact Online"));

    // Feature 185 with alias "es-eol". Feature numbers among the country entries are not
    // alphabetical: this one is above France's 184.
    _AddSafe(new LicenseModule(
        code: "CountryEsExactOnline",
        cryptoLicensingFeature: 185,
        type: "COUNTRY",
        alias: "es-eol",
        opDataLabelResource: 41391,
        name: "Exact Online Spain",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-es-logo-128x128.png",
        category: "Country",
        generalFeature: "Spain - Exact Online",
        generalFeatureRes: "{res:fenladex_country_spain} - Exact Online"));

    // Feature 184 with label resource 41392. The label resources of the country entries run 41389
    // to 41395 in alphabetical code order, with the premium entry outside that run.
    _AddSafe(new LicenseModule(
        code: "CountryFrExactOnline",
        cryptoLicensingFeature: 184,
        type: "COUNTRY",
        alias: "fr-eol",
        opDataLabelResource: 41392,
        name: "Exact Online France",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-fr-logo-128x128.png",
        category: "Country",
        generalFeature: "France - Exact Online",
        generalFeatureRes: "{res:fenladex_country_france} - Exact Online"));

    // Feature 186 with alias "gb-eol". The generalFeature text names the country differently from
    // the code's two letters, so match on code or alias, not on display text.
    _AddSafe(new LicenseModule(
        code: "CountryGbExactOnline",
        cryptoLicensingFeature: 186,
        type: "COUNTRY",
        alias: "gb-eol",
        opDataLabelResource: 41393,
        name: "Exact Online Great Britain",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-uk-logo-128x128.png",
        category: "Country",
        generalFeature: "United Kingdom - Exact Online",
        generalFeatureRes: "{res:fenladex_country_united_kingdom} - Exact Online"));

    // Feature 181, the lowest of the country entries, with label resource 41394.
    _AddSafe(new LicenseModule(
        code: "CountryNlExactOnline",
        cryptoLicensingFeature: 181,
        type: "COUNTRY",
        alias: "nl-eol",
        opDataLabelResource: 41394,
        name: "Exact Online the Netherlands",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-nl-logo-128x128.png",
        category: "Country",
        generalFeature: "the Netherlands - Exact Online",
        generalFeatureRes: "{res:fenladex_country_the_netherlands} - Exact Online"));

    // The one COUNTRY entry whose generalFeatureRes is plain text equal to generalFeature, with no
    // {res:...} token. Feature 309 and label 73808 sit far from the other country numbers.
    _AddSafe(new LicenseModule(
        code: "CountryPremiumExactOnline",
        cryptoLicensingFeature: 309,
        type: "COUNTRY",
        alias: "premium-eol",
        opDataLabelResource: 73808,
        name: "Exact Online Premium",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-premium-logo-128x128.png",
        category: "Country",
        generalFeature: "Premium - Exact Online",
        generalFeatureRes: "Premium - Exact Online"));

    // Feature 187 with label resource 41395, closing the alphabetical run of country entries.
    _AddSafe(new LicenseModule(
        code: "CountryUsExactOnline",
        cryptoLicensingFeature: 187,
        type: "COUNTRY",
        alias: "us-eol",
        opDataLabelResource: 41395,
        name: "Exact Online United States of America",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-us-logo-128x128.png",
        category: "Country",
        generalFeature: "United States - Exact Online",
        generalFeatureRes: "{res:fenladex_country_united_states} - Exact Online"));

    // First PROD-SQL entry. Feature 241 and label 61849, with category DraritixSql like the rest
    // of this block.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlAdvancedSetIterator",
        cryptoLicensingFeature: 241,
        type: "PROD-SQL",
        alias: "advsetiter",
        opDataLabelResource: 61849,
        name: "Advanced Set Iterator",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Advanced set iterators",
        generalFeatureRes: "{res:fenladex_advanced_set_iterators}"));

    // Feature 214 with alias "csvtable". The file-format table entries use 213 (XML), 214 (CSV)
    // and 215 (JSON).
    _AddSafe(new LicenseModule(
        code: "DraritixSqlCsvTable",
        cryptoLicensingFeature: 214,
        type: "PROD-SQL",
        alias: "csvtable",
        opDataLabelResource: 53666,
        name: "CSV Table",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "CSV table",
        generalFeatureRes: "{res:fenladex_csv_table}"));

    // Feature 228 with label resource 54525. Its generalFeature text adds a word not present in
    // name, so the two fields are not interchangeable.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlDataPack",
        cryptoLicensingFeature: 228,
        type: "PROD-SQL",
        alias: "datapack",
        opDataLabelResource: 54525,
        name: "Data Pack",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Cloud Data Pack",
        generalFeatureRes: "{res:fenladex_cloud_data_pack}"));

    // Feature 229, one above the data pack entry. Alias "dwhpack".
    _AddSafe(new LicenseModule(
        code: "DraritixSqlDataWarehousePack",
        cryptoLicensingFeature: 229,
        type: "PROD-SQL",
        alias: "dwhpack",
        opDataLabelResource: 54526,
        name: "Data Warehouse Pack",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Cloud Datawarehouse Pack",
        generalFeatureRes: "{res:fenladex_cloud_datawarehouse_pack}"));

    // Type PROD-DC, not PROD-SQL, while the category stays DraritixSql. Type and category are
    // separate groupings. Feature 170.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlDCLogicalView",
        cryptoLicensingFeature: 170,
        type: "PROD-DC",
        alias: "logview",
        opDataLabelResource: 40280,
        name: "Data Cache Logical View",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Data Cache Logical View",
        generalFeatureRes: "{res:fenladex_data_cache_logical_view}"));

    // Feature 171 with alias "timetravel". The name adds a parenthetical that generalFeature
    // leaves out.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlDCTimeTravel",
        cryptoLicensingFeature: 171,
        type: "PROD-DC",
        alias: "timetravel",
        opDataLabelResource: 40281,
        name: "Data Cache Time Travel (Data Vault)",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Data Cache Time Travel",
        generalFeatureRes: "{res:fenladex_data_cache_time_travel}"));

    // Feature 169, the lowest of the three PROD-DC entries, with label resource 40279.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlDCTrickleLoader",
        cryptoLicensingFeature: 169,
        type: "PROD-DC",
        alias: "trickleloader",
        opDataLabelResource: 40279,
        name: "Data Cache Trickle Loader",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Data Cache Trickle Loader",
        generalFeatureRes: "{res:fenladex_data_cache_trickle_loader}"));

    // Feature 110 with alias "delete". The basic statement entries use features 107 to 110 for
    // select, insert, update and delete.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlDelete",
        cryptoLicensingFeature: 110,
        type: "PROD-SQL",
        alias: "delete",
        opDataLabelResource: 31729,
        name: "Delete",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Delete",
        generalFeatureRes: "{res:fenladex_delete}"));

    // Feature 111 with label resource 31730, next to the procedural entry's 112.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlDistributed",
        cryptoLicensingFeature: 111,
        type: "PROD-SQL",
        alias: "distributed",
        opDataLabelResource: 31730,
        name: "Distributed",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Distributed",
        generalFeatureRes: "{res:fenladex_distributed}"));

    // Feature 238 with alias "exceltable". It belongs to the group of table-source entries spread
    // across feature numbers.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlExcelTable",
        cryptoLicensingFeature: 238,
        type: "PROD-SQL",
        alias: "exceltable",
        opDataLabelResource: 60413,
        name: "Excel Table",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Excel table",
        generalFeatureRes: "{res:fenladex_excel_table}"));

    // Feature 216. The name's parenthetical holds the literal '@@' marker, which is kept as
    // display text only.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlExecuteFile",
        cryptoLicensingFeature: 216,
        type: "PROD-SQL",
        alias: "execfile",
        opDataLabelResource: 53667,
        name: "Execute file ('@@')",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Execute file",
        generalFeatureRes: "{res:fenladex_execute_file}"));

    // Feature 149 with alias "funcadv". It sits between the standard (148) and XML/HTTP (150)
    // function entries.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlFuncAdvanced",
        cryptoLicensingFeature: 149,
        type: "PROD-SQL",
        alias: "funcadv",
        opDataLabelResource: 39801,
        name: "Advanced Functions",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Advanced functions",
        generalFeatureRes: "{res:fenladex_advanced_functions}"));

    // Feature 236 with alias "funcadvancedgroup". Far from the plain group functions entry (174),
    // so related features need not have adjacent numbers.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlFuncAdvancedGroup",
        cryptoLicensingFeature: 236,
        type: "PROD-SQL",
        alias: "funcadvancedgroup",
        opDataLabelResource: 58026,
        name: "Advanced Group Functions",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Advanced group functions",
        generalFeatureRes: "{res:fenladex_advanced_group_functions}"));

    // Feature 174 with label resource 40931. Alias "funcgroup".
    _AddSafe(new LicenseModule(
        code: "DraritixSqlFuncGroup",
        cryptoLicensingFeature: 174,
        type: "PROD-SQL",
        alias: "funcgroup",
        opDataLabelResource: 40931,
        name: "Group Functions",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Group functions",
        generalFeatureRes: "{res:fenladex_group_functions}"));

    // Feature 148 with label 39800, the lowest of the function-family entries.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlFuncStandard",
        cryptoLicensingFeature: 148,
        type: "PROD-SQL",
        alias: "funcstd",
        opDataLabelResource: 39800,
        name: "Standard Functions",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Standard functions",
        generalFeatureRes: "{res:fenladex_standard_functions}"));

    // Feature 150 with alias "funcxml". The slash in name and generalFeature is plain text.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlFuncXmlHttp",
        cryptoLicensingFeature: 150,
        type: "PROD-SQL",
        alias: "funcxml",
        opDataLabelResource: 39802,
        name: "XML/HTTP Functions",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "XML/HTTP functions",
        generalFeatureRes: "{res:fenladex_xml_http_functions}"));

    // Feature 151 with label resource 39799. The resource token here is prefixed with sql_, unlike
    // most tokens in this block.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlHints",
        cryptoLicensingFeature: 151,
        type: "PROD-SQL",
        alias: "hints",
        opDataLabelResource: 39799,
        name: "Hints",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Hints",
        generalFeatureRes: "{res:fenladex_sql_hints}"));

    // Feature 282 with alias "htmltable". Its token also carries the sql_ prefix.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlHtmlTable",
        cryptoLicensingFeature: 282,
        type: "PROD-SQL",
        alias: "htmltable",
        opDataLabelResource: 63585,
        name: "HTML Table",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "HTML Table",
        generalFeatureRes: "{res:fenladex_sql_html_table}"));

    // Feature 145 with alias "inlineselectfrom". It pairs with the next entry at 146.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlInlineSelectFrom",
        cryptoLicensingFeature: 145,
        type: "PROD-SQL",
        alias: "inlineselectfrom",
        opDataLabelResource: 39368,
        name: "Inline Select From",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Inline select from",
        generalFeatureRes: "{res:fenladex_inline_select_from}"));

    // Feature 146 with label resource 39369, one above its pair.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlInlineSelectUse",
        cryptoLicensingFeature: 146,
        type: "PROD-SQL",
        alias: "inlineselectuse",
        opDataLabelResource: 39369,
        name: "Inline Select Use",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Inline select use",
        generalFeatureRes: "{res:fenladex_inline_select_use}"));

    // Feature 108 with alias "insert" and label 31727. The labels of the statement entries run
    // from 31726 upward in the same order as their features.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlInsert",
        cryptoLicensingFeature: 108,
        type: "PROD-SQL",
        alias: "insert",
        opDataLabelResource: 31727,
        name: "Insert",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Insert",
        generalFeatureRes: "{res:fenladex_insert}"));

    // Feature 293 with alias "internettable". One of the highest PROD-SQL numbers before the
    // packages entry.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlInternetTable",
        cryptoLicensingFeature: 293,
        type: "PROD-SQL",
        alias: "internettable",
        opDataLabelResource: 64765,
        name: "Internet Table",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Internet table",
        generalFeatureRes: "{res:fenladex_internet_table}"));

    // Feature 215 with label resource 53665. Alias "jsontable".
    _AddSafe(new LicenseModule(
        code: "DraritixSqlJsonTable",
        cryptoLicensingFeature: 215,
        type: "PROD-SQL",
        alias: "jsontable",
        opDataLabelResource: 53665,
        name: "JSON Table",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "JSON table",
        generalFeatureRes: "{res:fenladex_json_table}"));

    // Feature 211 with alias "msgfeeds". The alias is shorter than the code and is what the entry
    // is known by outside this dictionary.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlMessageFeeds",
        cryptoLicensingFeature: 211,
        type: "PROD-SQL",
        alias: "msgfeeds",
        opDataLabelResource: 51508,
        name: "Message Feeds",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Message feeds",
        generalFeatureRes: "{res:fenladex_message_feeds}"));

    // Feature 372 with label 90584. The code is plural but alias and name are singular; lookups
    // must use the code exactly as written.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlPackages",
        cryptoLicensingFeature: 372,
        type: "PROD-SQL",
        alias: "package",
        opDataLabelResource: 90584,
        name: "Package",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Package",
        generalFeatureRes: "{res:fenladex_sql_package}"));

    // Feature 113 with alias "parallel". Its token carries a product prefix, unlike most other
    // entries in this block.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlParallel",
        cryptoLicensingFeature: 113,
        type: "PROD-SQL",
        alias: "parallel",
        opDataLabelResource: 31732,
        name: "Parallel",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Parallel",
        generalFeatureRes: "{res:fenladex_draritix_sql_parallel}"));

    // Feature 333. The code's spelling differs from the alias "pipelinedtablefunctions", and only
    // the code works as a key.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlPipelinesTableFunctions",
        cryptoLicensingFeature: 333,
        type: "PROD-SQL",
        alias: "pipelinedtablefunctions",
        opDataLabelResource: 80370,
        name: "Pipelined table functions",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Pipelined table functions",
        generalFeatureRes: "{res:fenladex_pipelined_table_functions}"));

    // Feature 112 with alias "proc". The short alias is stored as is.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlProcedural",
        cryptoLicensingFeature: 112,
        type: "PROD-SQL",
        alias: "proc",
        opDataLabelResource: 31731,
        name: "Procedural",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Procedural",
        generalFeatureRes: "{res:fenladex_procedural}"));

    // Feature 107, the lowest PROD-SQL number, with label resource 31726.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlSelect",
        cryptoLicensingFeature: 107,
        type: "PROD-SQL",
        alias: "select",
        opDataLabelResource: 31726,
        name: "Select",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Select",
        generalFeatureRes: "{res:fenladex_select_clause}"));

    // Feature 175 with alias "setiterator". The advanced set iterator entry further up uses 241.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlSetIterator",
        cryptoLicensingFeature: 175,
        type: "PROD-SQL",
        alias: "setiterator",
        opDataLabelResource: 40940,
        name: "Set Iterators such as union excluding 'top' and 'limit'",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Set iterators (minus, union)",
        generalFeatureRes: "{res:fenladex_set_iterator_min_un}"));

    // Feature 245 with label resource 61827. Alias "synchronize".
    _AddSafe(new LicenseModule(
        code: "DraritixSqlSynchronize",
        cryptoLicensingFeature: 245,
        type: "PROD-SQL",
        alias: "synchronize",
        opDataLabelResource: 61827,
        name: "Synchronize",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Synchronize",
        generalFeatureRes: "{res:fenladex_synchronize}"));

    // Feature 109 with label resource 31728, between insert and delete.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlUpdate",
        cryptoLicensingFeature: 109,
        type: "PROD-SQL",
        alias: "update",
        opDataLabelResource: 31728,
        name: "Update",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Update",
        generalFeatureRes: "{res:fenladex_update}"));

    // Feature 195 with alias "views". generalFeature reads differently from name, so the two are
    // separate fields.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlViews",
        cryptoLicensingFeature: 195,
        type: "PROD-SQL",
        alias: "views",
        opDataLabelResource: 43379,
        name: "Views",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "Database Views",
        generalFeatureRes: "{res:fenladex_database_views}"));

    // Feature 213 with alias "xmltable", the lowest of the XML/CSV/JSON trio.
    _AddSafe(new LicenseModule(
        code: "DraritixSqlXmlTable",
        cryptoLicensingFeature: 213,
        type: "PROD-SQL",
        alias: "xmltable",
        opDataLabelResource: 53664,
        name: "XML Table",
        imageUrl: "",
        category: "DraritixSql",
        generalFeature: "XML table",
        generalFeatureRes: "{res:fenladex_xml_table}"));

    // General-category VARIOUS flag entry with feature 77. It is a neighbour of the trial entry at
    // 76.
    _AddSafe(new LicenseModule(
        code: "IsFreemium",
        cryptoLicensingFeature: 77,
        type: "VARIOUS",
        alias: "isfreemium",
        opDataLabelResource: 31782,
        name: "Is freemium product",
        imageUrl: "",
        category: "General",
        generalFeature: "Is Freemium",
        generalFeatureRes: "{res:fenladex_is_free}"));

    // Feature 102. The alias "isopendata" and the token name differ in wording from the code; the
    // code is the key.
    _AddSafe(new LicenseModule(
        code: "IsPublicData",
        cryptoLicensingFeature: 102,
        type: "VARIOUS",
        alias: "isopendata",
        opDataLabelResource: 31783,
        name: "Is Public Data product",
        imageUrl: "",
        category: "General",
        generalFeature: "Is Public Data",
        generalFeatureRes: "{res:fenladex_is_open_data}"));

    // Feature 76 with label resource 31784. Alias "istrial".
    _AddSafe(new LicenseModule(
        code: "IsTrial",
        cryptoLicensingFeature: 76,
        type: "VARIOUS",
        alias: "istrial",
        opDataLabelResource: 31784,
        name: "Is Trial product",
        imageUrl: "",
        category: "General",
        generalFeature: "Is Trial",
        generalFeatureRes: "{res:fenladex_is_trial}"));

    // Feature 196 with label resource 43378. Alias "isunpaid".
    _AddSafe(new LicenseModule(
        code: "IsUnpaid",
        cryptoLicensingFeature: 196,
        type: "VARIOUS",
        alias: "isunpaid",
        opDataLabelResource: 43378,
        name: "Is commercial product but not billed",
        imageUrl: "",
        category: "General",
        generalFeature: "Is Unpaid",
        generalFeatureRes: "{res:fenladex_is_unpaid}"));

    // First product entry. Like most PROD-* entries it uses alias "0" and a null
    // generalFeatureRes, so no alias here is unique and nothing in this block is a localizable
    // token.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixBridge",
        cryptoLicensingFeature: 7,
        type: "PROD-BR",
        alias: "0",
        opDataLabelResource: 23898,
        name: "Draritix Bridge",
        imageUrl: "https://cdn.vendor.example/icons/draritix-bridge-for-developers-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Bridge for Developers",
        generalFeatureRes: null));

    // Type PROD-BOE with feature 370. The code starts with Prod; a separate PROV entry further
    // down carries a different code and feature (284).
    _AddSafe(new LicenseModule(
        code: "ProdDraritixBridgeOnline",
        cryptoLicensingFeature: 370,
        type: "PROD-BOE",
        alias: "0",
        opDataLabelResource: 63305,
        name: "Draritix Bridge Online",
        imageUrl: "https://cdn.vendor.example/icons/draritix-bridge-online-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Bridge Online",
        generalFeatureRes: null));

    // Feature 71 with type PROD-BD. Its generalFeature text is the same as that of the later
    // PROD-DRV entry, so generalFeature cannot be used as a unique key.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixBusinessDrive",
        cryptoLicensingFeature: 71,
        type: "PROD-BD",
        alias: "0",
        opDataLabelResource: 24438,
        name: "Draritix BusinessDrive",
        imageUrl: "https://cdn.vendor.example/icons/draritix-businessdrive-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Drive",
        generalFeatureRes: null));

    // Feature 70 with label resource 20518. Type PROD-ON.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixBusinessForOutlook",
        cryptoLicensingFeature: 70,
        type: "PROD-ON",
        alias: "0",
        opDataLabelResource: 20518,
        name: "Draritix Business for Outlook",
        imageUrl: "https://cdn.vendor.example/icons/draritix-business-for-outlook-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Business for Outlook",
        generalFeatureRes: null));

    // Feature 32 with type PROD-BU and label 24578.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixBusinessForWindows",
        cryptoLicensingFeature: 32,
        type: "PROD-BU",
        alias: "0",
        opDataLabelResource: 24578,
        name: "Draritix Business for Windows",
        imageUrl: "https://cdn.vendor.example/icons/draritix-business-for-windows-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Business for Windows",
        generalFeatureRes: null));

    // Feature 252 with type PROD-BS.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixBusinessServer",
        cryptoLicensingFeature: 252,
        type: "PROD-BS",
        alias: "0",
        opDataLabelResource: 62672,
        name: "Draritix Business Server",
        imageUrl: "https://cdn.vendor.example/icons/draritix-business-server-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Business Server",
        generalFeatureRes: null));

    // Feature 231 with type PROD-CL. It shares its image address with the next entry.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCloud",
        cryptoLicensingFeature: 231,
        type: "PROD-CL",
        alias: "0",
        opDataLabelResource: 54528,
        name: "Draritix Cloud",
        imageUrl: "https://cdn.vendor.example/icons/draritix-cloud-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Cloud",
        generalFeatureRes: null));

    // Category, generalFeature and generalFeatureRes are all passed as null, so this product has
    // no general-feature grouping. Feature 267, type PROD-CLA.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCloudApi",
        cryptoLicensingFeature: 267,
        type: "PROD-CLA",
        alias: "0",
        opDataLabelResource: 66768,
        name: "Draritix Data Guard",
        imageUrl: "https://cdn.vendor.example/icons/draritix-cloud-logo-128x128.png",
        category: null,
        generalFeature: null,
        generalFeatureRes: null));

    // Feature 8 with type PROD-IT. It shares its image address with the Word composition entry
    // below.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionForPowerPoint",
        cryptoLicensingFeature: 8,
        type: "PROD-IT",
        alias: "0",
        opDataLabelResource: 31778,
        name: "Draritix Composition for PowerPoint",
        imageUrl: "https://cdn.vendor.example/icons/draritix-composition-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Composition for PowerPoint",
        generalFeatureRes: null));

    // Feature 2 with type PROD-IM. The model view entries that follow reuse this PROD-IM type.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionForWord",
        cryptoLicensingFeature: 2,
        type: "PROD-IM",
        alias: "0",
        opDataLabelResource: 18041,
        name: "Draritix Composition for Word",
        imageUrl: "https://cdn.vendor.example/icons/draritix-composition-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Composition for Word",
        generalFeatureRes: null));

    // First model view entry under PROD-IM. Its generalFeatureRes mixes a literal prefix with a
    // {res:...} token, so only the part inside the token is localized.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionModelViewBlocks",
        cryptoLicensingFeature: 276,
        type: "PROD-IM",
        alias: "compmodelviewblocks",
        opDataLabelResource: 63331,
        name: "Composition View Blocks",
        imageUrl: "",
        category: "Product",
        generalFeature: "Composition - Model view blocks",
        generalFeatureRes: "Composition - {res:fenladex_model_view_blocks}"));

    // Feature 277 with alias "modelviewdocumentproperties". This alias has no comp prefix, unlike
    // its siblings.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionModelViewDocumentProperties",
        cryptoLicensingFeature: 277,
        type: "PROD-IM",
        alias: "modelviewdocumentproperties",
        opDataLabelResource: 63332,
        name: "Composition View Document Properties",
        imageUrl: "",
        category: "Product",
        generalFeature: "Composition - Model view document properties",
        generalFeatureRes: "Composition - {res:fenladex_model_view_document_properties}"));

    // Feature 279 with label 63334. Alias "compmodelviewextensions".
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionModelViewExtensions",
        cryptoLicensingFeature: 279,
        type: "PROD-IM",
        alias: "compmodelviewextensions",
        opDataLabelResource: 63334,
        name: "Composition View Extensions",
        imageUrl: "",
        category: "Product",
        generalFeature: "Composition - Model view extensions",
        generalFeatureRes: "Composition - {res:fenladex_model_view_extensions}"));

    // Feature 278 with label resource 63333.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionModelViewParameters",
        cryptoLicensingFeature: 278,
        type: "PROD-IM",
        alias: "compmodelviewparameters",
        opDataLabelResource: 63333,
        name: "Composition View Parameters",
        imageUrl: "",
        category: "Product",
        generalFeature: "Composition - Model view parameters",
        generalFeatureRes: "Composition - {res:fenladex_model_view_parameters}"));

    // Feature 281 with alias "modelviewresources". The resource token is shared in form with the
    // control entries, differing only in prefix.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionModelViewResources",
        cryptoLicensingFeature: 281,
        type: "PROD-IM",
        alias: "modelviewresources",
        opDataLabelResource: 63336,
        name: "Composition View Resources",
        imageUrl: "",
        category: "Product",
        generalFeature: "Composition - Model view resources",
        generalFeatureRes: "Composition - {res:fenladex_model_view_resources}"));

    // Feature 280 with label 63335. Within this group, feature and label both rise in step with
    // code order.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCompositionModelViewRevisions",
        cryptoLicensingFeature: 280,
        type: "PROD-IM",
        alias: "compmodelviewrevisions",
        opDataLabelResource: 63335,
        name: "Composition View Revisions",
        imageUrl: "",
        category: "Product",
        generalFeature: "Composition - Model view revisions",
        generalFeatureRes: "Composition - {res:fenladex_model_view_revisions}"));

    // cryptoLicensingFeature is null. For this code the conversion method returns null rather than
    // throwing, since the code is still registered.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixConnect",
        cryptoLicensingFeature: null,
        type: "PROD-CNT",
        alias: "0",
        opDataLabelResource: 94504,
        name: "Draritix Connect",
        imageUrl: "https://cdn.vendor.example/icons/draritix-connect-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Connect",
        generalFeatureRes: null));

    // Feature 3 with type PROD-IC. The control model view entries and all Udf entries reuse this
    // type.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlForExcel",
        cryptoLicensingFeature: 3,
        type: "PROD-IC",
        alias: "0",
        opDataLabelResource: 9138,
        name: "Draritix Control for Excel",
        imageUrl: "https://cdn.vendor.example/icons/draritix-control-for-excel-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Control for Excel",
        generalFeatureRes: null));

    // First control model view entry. The literal prefix before the token differs from the
    // composition group while the token keys are shared, e.g. model_view_blocks appears in both.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewBlocks",
        cryptoLicensingFeature: 275,
        type: "PROD-IC",
        alias: "ctrlmodelviewblocks",
        opDataLabelResource: 63323,
        name: "Excel View Blocks",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view blocks",
        generalFeatureRes: "Control - {res:fenladex_model_view_blocks}"));

    // Feature 272 with label resource 63326.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewExtensions",
        cryptoLicensingFeature: 272,
        type: "PROD-IC",
        alias: "ctrlmodelviewextensions",
        opDataLabelResource: 63326,
        name: "Control View Extensions",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view extensions",
        generalFeatureRes: "Control - {res:fenladex_model_view_extensions}"));

    // Feature 270 with alias "modelviewlicense". There is no composition counterpart for this one.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewLicense",
        cryptoLicensingFeature: 270,
        type: "PROD-IC",
        alias: "modelviewlicense",
        opDataLabelResource: 63328,
        name: "Control View License",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view license",
        generalFeatureRes: "Control - {res:fenladex_model_view_license}"));

    // Feature 274 with label resource 63324. Alias "ctrlmodelviewparameters".
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewParameters",
        cryptoLicensingFeature: 274,
        type: "PROD-IC",
        alias: "ctrlmodelviewparameters",
        opDataLabelResource: 63324,
        name: "Composition View Parameters",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view parameters",
        generalFeatureRes: "Control - {res:fenladex_model_view_parameters}"));

    // Feature 273. The alias "modelviewchanges" is shorter than the token key pending_changes.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewPendingChanges",
        cryptoLicensingFeature: 273,
        type: "PROD-IC",
        alias: "modelviewchanges",
        opDataLabelResource: 63325,
        name: "Control View Pending Changes",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view pending changes",
        generalFeatureRes: "Control - {res:fenladex_model_view_pending_changes}"));

    // Feature 271 with label 63327. Alias "ctrlmodelviewrevisions".
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewRevisions",
        cryptoLicensingFeature: 271,
        type: "PROD-IC",
        alias: "ctrlmodelviewrevisions",
        opDataLabelResource: 63327,
        name: "Control View Revisions",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view revisions",
        generalFeatureRes: "Control - {res:fenladex_model_view_revisions}"));

    // Feature 269 with alias "modelviewstatistics".
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewStatistics",
        cryptoLicensingFeature: 269,
        type: "PROD-IC",
        alias: "modelviewstatistics",
        opDataLabelResource: 63329,
        name: "Control View Statistics",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view statistics",
        generalFeatureRes: "Control - {res:fenladex_model_view_statistics}"));

    // Feature 268, the lowest of the control model view entries, with label 63330.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixControlModelViewTriggers",
        cryptoLicensingFeature: 268,
        type: "PROD-IC",
        alias: "modelviewtriggers",
        opDataLabelResource: 63330,
        name: "Control View Triggers",
        imageUrl: "",
        category: "Product",
        generalFeature: "Control - Model view triggers",
        generalFeatureRes: "Control - {res:fenladex_model_view_triggers}"));

    // Feature 374 with type PROD-CRD. A PROV entry further down shares its image address and uses
    // feature 380.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCredentialsServer",
        cryptoLicensingFeature: 374,
        type: "PROD-CRD",
        alias: "0",
        opDataLabelResource: 93103,
        name: "Draritix Credentials Server",
        imageUrl: "https://cdn.vendor.example/icons/draritix-credentials-server-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Credentials Server",
        generalFeatureRes: null));

    // Feature 377. The type PROD-VT and the generalFeature text use wording different from the
    // code.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCurrencyTools",
        cryptoLicensingFeature: 377,
        type: "PROD-VT",
        alias: "0",
        opDataLabelResource: 80389,
        name: "Draritix Currency Tools for Exact Online",
        imageUrl: "https://cdn.vendor.example/icons/draritix-valuta-tools-logo-128x128.png",
        category: "Product",
        generalFeature: "Valuta Tools",
        generalFeatureRes: null));

    // Feature 121 with type PROD-CS and label 26238.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixCustomerService",
        cryptoLicensingFeature: 121,
        type: "PROD-CS",
        alias: "0",
        opDataLabelResource: 26238,
        name: "Draritix Customer Service",
        imageUrl: "https://cdn.vendor.example/icons/draritix-customer-service-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Customer Service",
        generalFeatureRes: null));

    // Feature 193 with type PROD-WHRD, whose suffix extends the PROD-WHR type of the webhook
    // receiver entry below.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixDaemon",
        cryptoLicensingFeature: 193,
        type: "PROD-WHRD",
        alias: "0",
        opDataLabelResource: 42265,
        name: "Draritix Webhook Receiver Daemon",
        imageUrl: "https://cdn.vendor.example/icons/draritix-daemon-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Daemon",
        generalFeatureRes: null));

    // Feature 72 with type PROD-DAP. The code prefix differs from the other product codes, so
    // lookups must match it exactly.
    _AddSafe(new LicenseModule(
        code: "ProdObtaRelAccessPoint",
        cryptoLicensingFeature: 72,
        type: "PROD-DAP",
        alias: "0",
        opDataLabelResource: 25618,
        name: "Draritix Data Access Point",
        imageUrl: "https://cdn.vendor.example/icons/draritix-data-access-point-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Data Access Point",
        generalFeatureRes: null));

    // Feature 233 with type PROD-DCM.
    _AddSafe(new LicenseModule(
        code: "ProdObtaRelComparer",
        cryptoLicensingFeature: 233,
        type: "PROD-DCM",
        alias: "0",
        opDataLabelResource: 54529,
        name: "Draritix Data Comparer",
        imageUrl: "https://cdn.vendor.example/icons/draritix-data-comparer-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Data Comparer",
        generalFeatureRes: null));

    // Feature 266 with type PROD-DHL. It shares its image address with the next entry, while type,
    // feature and label differ.
    _AddSafe(new LicenseModule(
        code: "ProdObtaRelHubCore",
        cryptoLicensingFeature: 266,
        type: "PROD-DHL",
        alias: "0",
        opDataLabelResource: 50621,
        name: "Draritix Data Hub for Linux",
        imageUrl: "https://cdn.vendor.example/icons/draritix-data-hub-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Data Hub (multi-platform)",
        generalFeatureRes: null));

    // Feature 55 with type PROD-DH and label 25358.
    _AddSafe(new LicenseModule(
        code: "ProdObtaRelHubWindows",
        cryptoLicensingFeature: 55,
        type: "PROD-DH",
        alias: "0",
        opDataLabelResource: 25358,
        name: "Draritix Data Hub",
        imageUrl: "https://cdn.vendor.example/icons/draritix-data-hub-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Data Hub for Windows",
        generalFeatureRes: null));

    // Feature 212 with type PROD-DL.
    _AddSafe(new LicenseModule(
        code: "ProdObtaRelLoader",
        cryptoLicensingFeature: 212,
        type: "PROD-DL",
        alias: "0",
        opDataLabelResource: 52088,
        name: "Draritix Data Loader",
        imageUrl: "https://cdn.vendor.example/icons/draritix-data-loader-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Data Loader",
        generalFeatureRes: null));

    // Null feature, like the other newest product entries. Its image address uses a different host
    // path from most product entries.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixDocumentation",
        cryptoLicensingFeature: null,
        type: "PROD-DOC",
        alias: "0",
        opDataLabelResource: 94507,
        name: "Draritix Documentation",
        imageUrl: "https://media.vendor.example/cdn/any/img/draritix-documentation-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Documentation",
        generalFeatureRes: null));

    // Feature 12 with type PROD-DO and label 21398.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixDotnetOptimizer",
        cryptoLicensingFeature: 12,
        type: "PROD-DO",
        alias: "0",
        opDataLabelResource: 21398,
        name: "Draritix Dotnet Optimizer",
        imageUrl: "https://cdn.vendor.example/icons/draritix-dotnet-optimizer-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Optimizer",
        generalFeatureRes: null));

    // Null cryptoLicensingFeature with type PROD-DRV. The conversion method yields null for it.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixDrive",
        cryptoLicensingFeature: null,
        type: "PROD-DRV",
        alias: "0",
        opDataLabelResource: 94303,
        name: "Draritix Drive",
        imageUrl: "https://cdn.vendor.example/icons/draritix-drive-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Drive",
        generalFeatureRes: null));

    // Feature 5 with type PROD-IE. Its label resource 2836 is next to the vision entry's 2837.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixEstate",
        cryptoLicensingFeature: 5,
        type: "PROD-IE",
        alias: "0",
        opDataLabelResource: 2836,
        name: "Draritix Estate",
        imageUrl: "https://cdn.vendor.example/icons/draritix-estate-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Estate",
        generalFeatureRes: null));

    // Feature 376 with type PROD-GMR.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixGetMyReport",
        cryptoLicensingFeature: 376,
        type: "PROD-GMR",
        alias: "0",
        opDataLabelResource: 63065,
        name: "Draritix Get My Report for Exact Online",
        imageUrl: "https://cdn.vendor.example/icons/draritix-get-my-report-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Get My Report for Exact Online",
        generalFeatureRes: null));

    // Feature 371. Its image address shares the alternate host path of the documentation entry.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixLicenseService",
        cryptoLicensingFeature: 371,
        type: "PROD-LS",
        alias: "0",
        opDataLabelResource: 90583,
        name: "Draritix Licence Service",
        imageUrl: "https://media.vendor.example/cdn/any/img/draritix-license-service-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Licence Service",
        generalFeatureRes: null));

    // Feature 232 with type PROD-MDM.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixMasterDataManagement",
        cryptoLicensingFeature: 232,
        type: "PROD-MDM",
        alias: "0",
        opDataLabelResource: 54530,
        name: "Draritix Master Data Management",
        imageUrl: "https://cdn.vendor.example/icons/draritix-master-data-manager-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Master Data Management",
        generalFeatureRes: null));

    // Feature 373 with type PROD-MCP and label 92623.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixMcpServer",
        cryptoLicensingFeature: 373,
        type: "PROD-MCP",
        alias: "0",
        opDataLabelResource: 92623,
        name: "Draritix MCP Server",
        imageUrl: "https://cdn.vendor.example/icons/draritix-mcp-server-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix MCP Server",
        generalFeatureRes: null));

    // Feature 11 with the lowest label resource among the products, 1499.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixProducer",
        cryptoLicensingFeature: 11,
        type: "PROD-IP",
        alias: "0",
        opDataLabelResource: 1499,
        name: "Draritix Producer",
        imageUrl: "https://cdn.vendor.example/icons/draritix-producer-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Producer",
        generalFeatureRes: null));

    // Feature 243 with type PROD-PR. The generalFeature text drops a word that is in the code.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixProducerRuntime",
        cryptoLicensingFeature: 243,
        type: "PROD-PR",
        alias: "0",
        opDataLabelResource: 61607,
        name: "Draritix Runtime",
        imageUrl: "https://cdn.vendor.example/icons/draritix-producer-runtime-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Runtime",
        generalFeatureRes: null));

    // imageUrl is passed as null here rather than an empty string, so consumers must handle both
    // forms for a missing image.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixProxy",
        cryptoLicensingFeature: 120,
        type: "PROD-PX",
        alias: "0",
        opDataLabelResource: 31779,
        name: "Draritix Proxy",
        imageUrl: null,
        category: "Product",
        generalFeature: "Draritix Proxy",
        generalFeatureRes: null));

    // Feature 1, the lowest crypto licensing number in the catalogue. Type PROD-QT.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixQueryTool",
        cryptoLicensingFeature: 1,
        type: "PROD-QT",
        alias: "0",
        opDataLabelResource: 18040,
        name: "Draritix Query Tool",
        imageUrl: "https://cdn.vendor.example/icons/draritix-query-tool-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Query Tool",
        generalFeatureRes: null));

    // Feature 6 with type PROD-JS and label 21578.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixScheduler",
        cryptoLicensingFeature: 6,
        type: "PROD-JS",
        alias: "0",
        opDataLabelResource: 21578,
        name: "Draritix Scheduler",
        imageUrl: "https://cdn.vendor.example/icons/draritix-scheduler-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Scheduler",
        generalFeatureRes: null));

    // Null feature with type PROD-SRH. It is one of the label resources 94503 to 94507 used by the
    // newest products.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixSearch",
        cryptoLicensingFeature: null,
        type: "PROD-SRH",
        alias: "0",
        opDataLabelResource: 94505,
        name: "Draritix Search",
        imageUrl: "https://cdn.vendor.example/icons/draritix-search-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Search",
        generalFeatureRes: null));

    // Null feature with label resource 94506. Type PROD-STS.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixStatuspage",
        cryptoLicensingFeature: null,
        type: "PROD-STS",
        alias: "0",
        opDataLabelResource: 94506,
        name: "Draritix Statuspage",
        imageUrl: "https://cdn.vendor.example/icons/draritix-statuspage-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Statuspage",
        generalFeatureRes: null));

    // Feature 10 with type PROD-IS.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixStudio",
        cryptoLicensingFeature: 10,
        type: "PROD-IS",
        alias: "0",
        opDataLabelResource: 18042,
        name: "Draritix Studio",
        imageUrl: "https://cdn.vendor.example/icons/draritix-studio-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Studio",
        generalFeatureRes: null));

    // Feature 382 with label 44734. The label comes from the older number range although the
    // feature is recent.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixSupportAssistant",
        cryptoLicensingFeature: 382,
        type: "PROD-SA",
        alias: "0",
        opDataLabelResource: 44734,
        name: "Draritix Support Assistant",
        imageUrl: "https://cdn.vendor.example/icons/draritix-support-assistant-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Support Assistant",
        generalFeatureRes: null));

    // Feature 354 with type PROD-IUS.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixUniversalSqlServer",
        cryptoLicensingFeature: 354,
        type: "PROD-IUS",
        alias: "0",
        opDataLabelResource: 85383,
        name: "Draritix UniversalSQL Server",
        imageUrl: "https://cdn.vendor.example/icons/draritix-universalsql-server-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix UniversalSQL Server",
        generalFeatureRes: null));

    // Feature 4 with type PROD-IV and label resource 2837.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixVision",
        cryptoLicensingFeature: 4,
        type: "PROD-IV",
        alias: "0",
        opDataLabelResource: 2837,
        name: "Draritix Vision",
        imageUrl: "https://cdn.vendor.example/icons/draritix-vision-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Vision",
        generalFeatureRes: null));

    // Null feature with label resource 94503, the lowest of the newest products' run.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixWaypoint",
        cryptoLicensingFeature: null,
        type: "PROD-WPT",
        alias: "0",
        opDataLabelResource: 94503,
        name: "Draritix Waypoint",
        imageUrl: "https://cdn.vendor.example/icons/draritix-waypoint-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Waypoint",
        generalFeatureRes: null));

    // Feature 147. imageUrl is null, and type PROD-WHR is the base of the daemon's PROD-WHRD.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixWebhookReceiver",
        cryptoLicensingFeature: 147,
        type: "PROD-WHR",
        alias: "0",
        opDataLabelResource: 39703,
        name: "Draritix Webhook Receiver",
        imageUrl: null,
        category: "Product",
        generalFeature: "Draritix Webhook Receiver",
        generalFeatureRes: null));

    // Feature 9 with type PROD-WS and label 18039.
    _AddSafe(new LicenseModule(
        code: "ProdDraritixWebService",
        cryptoLicensingFeature: 9,
        type: "PROD-WS",
        alias: "0",
        opDataLabelResource: 18039,
        name: "Draritix Web Service",
        imageUrl: "https://cdn.vendor.example/icons/draritix-web-service-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Web Service",
        generalFeatureRes: null));

    // Feature 73 with type PROD-OSR. This is the last product-type entry.
    _AddSafe(new LicenseModule(
        code: "ProdOnlineSqlEditor",
        cryptoLicensingFeature: 73,
        type: "PROD-OSR",
        alias: "0",
        opDataLabelResource: 24858,
        name: "Draritix Online SQL Editor",
        imageUrl: "https://cdn.vendor.example/icons/draritix-online-sql-editor-logo-128x128.png",
        category: "Product",
        generalFeature: "Draritix Online SQL Editor",
        generalFeatureRes: null));

    // First PROV entry. It passes only the seven leading arguments, so category, generalFeature
    // and generalFeatureRes take the constructor's defaults. Feature 67.
    _AddSafe(new LicenseModule(
        code: "ProviderAccuWeather",
        cryptoLicensingFeature: 67,
        type: "PROV",
        alias: "accuweather",
        opDataLabelResource: 31614,
        name: "AccuWeather",
        imageUrl: "https://cdn.vendor.example/icons/connector-accuweather-logo-128x128.png"));

    // Feature 296 with label resource 65206.
    _AddSafe(new LicenseModule(
        code: "ProviderActiveCampaign",
        cryptoLicensingFeature: 296,
        type: "PROV",
        alias: "activecampaign",
        opDataLabelResource: 65206,
        name: "ActiveCampaign",
        imageUrl: "https://cdn.vendor.example/icons/connector-activecampaign-logo-128x128.png"));

    // Feature 248 with alias "afasonl".
    _AddSafe(new LicenseModule(
        code: "ProviderAfasOnline",
        cryptoLicensingFeature: 248,
        type: "PROV",
        alias: "afasonl",
        opDataLabelResource: 62668,
        name: "AFAS Online",
        imageUrl: "https://cdn.vendor.example/icons/connector-afas-logo-128x128.png"));

    // Feature 64 with alias "aws". The alias is shorter than the code.
    _AddSafe(new LicenseModule(
        code: "ProviderAmazonWebServices",
        cryptoLicensingFeature: 64,
        type: "PROV",
        alias: "aws",
        opDataLabelResource: 31611,
        name: "AWS",
        imageUrl: "https://cdn.vendor.example/icons/connector-aws-logo-128x128.png"));

    // Feature 299. Its image address is the same as that of the two entries after it.
    _AddSafe(new LicenseModule(
        code: "ProviderAtlassianConfluence",
        cryptoLicensingFeature: 299,
        type: "PROV",
        alias: "confluence",
        opDataLabelResource: 65327,
        name: "Confluence",
        imageUrl: "https://cdn.vendor.example/icons/connector-jira-logo-128x128.png"));

    // Feature 96 with label 31635. It shares its image with its neighbours.
    _AddSafe(new LicenseModule(
        code: "ProviderAtlassianJira",
        cryptoLicensingFeature: 96,
        type: "PROV",
        alias: "jira",
        opDataLabelResource: 31635,
        name: "JIRA",
        imageUrl: "https://cdn.vendor.example/icons/connector-jira-logo-128x128.png"));

    // Feature 298 with alias "jirasd", one below the first of these three related entries.
    _AddSafe(new LicenseModule(
        code: "ProviderAtlassianJiraServiceDesk",
        cryptoLicensingFeature: 298,
        type: "PROV",
        alias: "jirasd",
        opDataLabelResource: 65326,
        name: "JIRA Service Desk",
        imageUrl: "https://cdn.vendor.example/icons/connector-jira-logo-128x128.png"));

    // Feature 89 with alias "atom".
    _AddSafe(new LicenseModule(
        code: "ProviderAtom",
        cryptoLicensingFeature: 89,
        type: "PROV",
        alias: "atom",
        opDataLabelResource: 31628,
        name: "Atom",
        imageUrl: "https://cdn.vendor.example/icons/connector-atom-logo-128x128.png"));

    // Feature 134 with label resource 36983.
    _AddSafe(new LicenseModule(
        code: "ProviderAutotask",
        cryptoLicensingFeature: 134,
        type: "PROV",
        alias: "autotask",
        opDataLabelResource: 36983,
        name: "AutoTask",
        imageUrl: "https://cdn.vendor.example/icons/connector-autotask-logo-128x128.png"));

    // Feature 328 with label 76877.
    _AddSafe(new LicenseModule(
        code: "ProviderBasecone",
        cryptoLicensingFeature: 328,
        type: "PROV",
        alias: "basecone",
        opDataLabelResource: 76877,
        name: "Basecone",
        imageUrl: "https://cdn.vendor.example/icons/connector-basecone-logo-128x128.png"));

    // Feature 254 with the two-letter alias "bb".
    _AddSafe(new LicenseModule(
        code: "ProviderBettyBlocks",
        cryptoLicensingFeature: 254,
        type: "PROV",
        alias: "bb",
        opDataLabelResource: 62705,
        name: "BettyBlocks",
        imageUrl: "https://cdn.vendor.example/icons/connector-bb-logo-128x128.png"));

    // Feature 357 with alias "bdjson".
    _AddSafe(new LicenseModule(
        code: "ProviderBigDataJson",
        cryptoLicensingFeature: 357,
        type: "PROV",
        alias: "bdjson",
        opDataLabelResource: 86601,
        name: "Big Data JSON",
        imageUrl: "https://cdn.vendor.example/icons/connector-big-data-json-logo-128x128.png"));

    // Feature 133 with label 36982.
    _AddSafe(new LicenseModule(
        code: "ProviderBitBucket",
        cryptoLicensingFeature: 133,
        type: "PROV",
        alias: "bitbucket",
        opDataLabelResource: 36982,
        name: "BitBucket",
        imageUrl: "https://cdn.vendor.example/icons/connector-bitbucket-logo-128x128.png"));

    // Feature 69. The alias drops the dot that appears in name.
    _AddSafe(new LicenseModule(
        code: "ProviderBolCom",
        cryptoLicensingFeature: 69,
        type: "PROV",
        alias: "bolcom",
        opDataLabelResource: 31615,
        name: "Bol.com",
        imageUrl: "https://cdn.vendor.example/icons/connector-bolcom-logo-128x128.png"));

    // Feature 321 with label 74868.
    _AddSafe(new LicenseModule(
        code: "ProviderBouw7",
        cryptoLicensingFeature: 321,
        type: "PROV",
        alias: "bouw7",
        opDataLabelResource: 74868,
        name: "Bouw7 (Exact Online Bouw)",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-bouw-logo-128x128.png"));

    // Feature 326. Alias and name differ from the code's wording, and the code is the dictionary
    // key.
    _AddSafe(new LicenseModule(
        code: "ProviderBrevo",
        cryptoLicensingFeature: 326,
        type: "PROV",
        alias: "sendinblue",
        opDataLabelResource: 76427,
        name: "Sendinblue",
        imageUrl: "https://cdn.vendor.example/icons/connector-sendinblue-logo-128x128.png"));

    // Feature 198 with label 44523.
    _AddSafe(new LicenseModule(
        code: "ProviderBullhorn",
        cryptoLicensingFeature: 198,
        type: "PROV",
        alias: "bullhorn",
        opDataLabelResource: 44523,
        name: "Bullhorn",
        imageUrl: "https://cdn.vendor.example/icons/connector-bullhorn-logo-128x128.png"));

    // Feature 237 with alias "busdummy". It is a sibling of the plain dummy entry at 68.
    _AddSafe(new LicenseModule(
        code: "ProviderBusinessDummy",
        cryptoLicensingFeature: 237,
        type: "PROV",
        alias: "busdummy",
        opDataLabelResource: 60148,
        name: "Business Dummy",
        imageUrl: "https://cdn.vendor.example/icons/connector-busdummy-logo-128x128.png"));

    // Feature 33 with alias "buseol". It shares its image address with several later entries.
    _AddSafe(new LicenseModule(
        code: "ProviderBusinessExactOnline",
        cryptoLicensingFeature: 33,
        type: "PROV",
        alias: "buseol",
        opDataLabelResource: 31585,
        name: "Business Exact Online",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-logo-128x128.png"));

    // Feature 34 with alias "busiv", next to the entry above at 33.
    _AddSafe(new LicenseModule(
        code: "ProviderBusinessDraritixVision",
        cryptoLicensingFeature: 34,
        type: "PROV",
        alias: "busiv",
        opDataLabelResource: 31586,
        name: "Business Draritix Vision",
        imageUrl: "https://cdn.vendor.example/icons/connector-busiv-logo-128x128.png"));

    // Feature 305 with alias "busvnet". It shares its image address with a later entry whose
    // feature is 138.
    _AddSafe(new LicenseModule(
        code: "ProviderBusinessVismaNet",
        cryptoLicensingFeature: 305,
        type: "PROV",
        alias: "busvnet",
        opDataLabelResource: 70847,
        name: "Business Visma.net Financials",
        imageUrl: "https://cdn.vendor.example/icons/connector-visma-net-logo-128x128.png"));

    // Feature 235 with alias "busxaf32". It shares its image with the later audit-file entry at
    // 51.
    _AddSafe(new LicenseModule(
        code: "ProviderBusinessXaf32",
        cryptoLicensingFeature: 235,
        type: "PROV",
        alias: "busxaf32",
        opDataLabelResource: 57981,
        name: "Business XAF 3.2",
        imageUrl: "https://cdn.vendor.example/icons/connector-xaf-logo-128x128.png"));

    // Feature 336 with label resource 83841.
    _AddSafe(new LicenseModule(
        code: "ProviderCalendly",
        cryptoLicensingFeature: 336,
        type: "PROV",
        alias: "calendly",
        opDataLabelResource: 83841,
        name: "Calendly",
        imageUrl: "https://cdn.vendor.example/icons/connector-calendly-logo-128x128.png"));

    // Feature 131 with label 36980.
    _AddSafe(new LicenseModule(
        code: "ProviderCarerix",
        cryptoLicensingFeature: 131,
        type: "PROV",
        alias: "carerix",
        opDataLabelResource: 36980,
        name: "Carerix",
        imageUrl: "https://cdn.vendor.example/icons/connector-carerix-logo-128x128.png"));

    // Feature 263 with label 62786.
    _AddSafe(new LicenseModule(
        code: "ProviderCaseWare",
        cryptoLicensingFeature: 263,
        type: "PROV",
        alias: "caseware",
        opDataLabelResource: 62786,
        name: "CaseWare",
        imageUrl: "https://cdn.vendor.example/icons/connector-caseware-logo-128x128.png"));

    // Feature 60 with alias "cbsnl".
    _AddSafe(new LicenseModule(
        code: "ProviderCbsNl",
        cryptoLicensingFeature: 60,
        type: "PROV",
        alias: "cbsnl",
        opDataLabelResource: 31570,
        name: "CBS.NL",
        imageUrl: "https://cdn.vendor.example/icons/connector-cbs-logo-128x128.png"));

    // Feature 302 with label 67267.
    _AddSafe(new LicenseModule(
        code: "ProviderChargebee",
        cryptoLicensingFeature: 302,
        type: "PROV",
        alias: "chargebee",
        opDataLabelResource: 67267,
        name: "Chargebee",
        imageUrl: "https://cdn.vendor.example/icons/connector-chargebee-logo-128x128.png"));

    // Feature 85 with alias "cirnl".
    _AddSafe(new LicenseModule(
        code: "ProviderCirNl",
        cryptoLicensingFeature: 85,
        type: "PROV",
        alias: "cirnl",
        opDataLabelResource: 31624,
        name: "CIR.NL",
        imageUrl: "https://cdn.vendor.example/icons/connector-cir-logo-128x128.png"));

    // Feature 244. The name text does not match the code, so search by code.
    _AddSafe(new LicenseModule(
        code: "ProviderCyteMex",
        cryptoLicensingFeature: 244,
        type: "PROV",
        alias: "cytemex",
        opDataLabelResource: 61645,
        name: "Company.info",
        imageUrl: "https://cdn.vendor.example/icons/connector-cytemex-logo-128x128.png"));

    // Feature 95 with alias "conversion".
    _AddSafe(new LicenseModule(
        code: "ProviderConversion",
        cryptoLicensingFeature: 95,
        type: "PROV",
        alias: "conversion",
        opDataLabelResource: 31634,
        name: "Conversion",
        imageUrl: "https://cdn.vendor.example/icons/connector-conversion-logo-128x128.png"));

    // Feature 337 with label 83842, one after the entry at 336.
    _AddSafe(new LicenseModule(
        code: "ProviderCrisp",
        cryptoLicensingFeature: 337,
        type: "PROV",
        alias: "crisp",
        opDataLabelResource: 83842,
        name: "Crisp",
        imageUrl: "https://cdn.vendor.example/icons/connector-crisp-logo-128x128.png"));

    // Feature 140 with alias "datadictionary".
    _AddSafe(new LicenseModule(
        code: "ProviderDataDictionary",
        cryptoLicensingFeature: 140,
        type: "PROV",
        alias: "datadictionary",
        opDataLabelResource: 37701,
        name: "Data Dictionary",
        imageUrl: "https://cdn.vendor.example/icons/connector-data-dictionary-logo-128x128.png"));

    // Null cryptoLicensingFeature on a PROV entry. The conversion method returns null for this
    // code.
    _AddSafe(new LicenseModule(
        code: "ProviderDeepL",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "deepl",
        opDataLabelResource: 93963,
        name: "DeepL",
        imageUrl: "https://cdn.vendor.example/icons/connector-deepl-logo-128x128.png"));

    // Feature 303 with label 67288.
    _AddSafe(new LicenseModule(
        code: "ProviderDiscourse",
        cryptoLicensingFeature: 303,
        type: "PROV",
        alias: "discourse",
        opDataLabelResource: 67288,
        name: "Discourse",
        imageUrl: "https://cdn.vendor.example/icons/connector-discourse-logo-128x128.png"));

    // Feature 94 with alias "documentcloud".
    _AddSafe(new LicenseModule(
        code: "ProviderDocumentCloud",
        cryptoLicensingFeature: 94,
        type: "PROV",
        alias: "documentcloud",
        opDataLabelResource: 31633,
        name: "DocumentCloud",
        imageUrl: "https://cdn.vendor.example/icons/connector-document-cloud-logo-128x128.png"));

    // Feature 65 with label 31612.
    _AddSafe(new LicenseModule(
        code: "ProviderDropbox",
        cryptoLicensingFeature: 65,
        type: "PROV",
        alias: "dropbox",
        opDataLabelResource: 31612,
        name: "Dropbox",
        imageUrl: "https://cdn.vendor.example/icons/connector-dropbox-logo-128x128.png"));

    // Feature 68 with alias "dummy" and label 31562.
    _AddSafe(new LicenseModule(
        code: "ProviderDummy",
        cryptoLicensingFeature: 68,
        type: "PROV",
        alias: "dummy",
        opDataLabelResource: 31562,
        name: "Dummy",
        imageUrl: "https://cdn.vendor.example/icons/connector-dummy-logo-128x128.png"));

    // Feature 79 with alias "dynax". The three entries here use 78 to 80.
    _AddSafe(new LicenseModule(
        code: "ProviderDynamicsAx",
        cryptoLicensingFeature: 79,
        type: "PROV",
        alias: "dynax",
        opDataLabelResource: 31618,
        name: "Dynamics AX",
        imageUrl: "https://cdn.vendor.example/icons/connector-dynax-logo-128x128.png"));

    // Feature 78 with alias "dyncrm".
    _AddSafe(new LicenseModule(
        code: "ProviderDynamicsCrm",
        cryptoLicensingFeature: 78,
        type: "PROV",
        alias: "dyncrm",
        opDataLabelResource: 31617,
        name: "Dynamics CRM",
        imageUrl: "https://cdn.vendor.example/icons/connector-dyncrm-logo-128x128.png"));

    // Feature 80 with alias "dynnav".
    _AddSafe(new LicenseModule(
        code: "ProviderDynamicsNav",
        cryptoLicensingFeature: 80,
        type: "PROV",
        alias: "dynnav",
        opDataLabelResource: 31619,
        name: "Dynamics NAV",
        imageUrl: "https://cdn.vendor.example/icons/connector-dynnav-logo-128x128.png"));

    // Feature 202 with label 61853. The EDI-style entries use features 199 to 202.
    _AddSafe(new LicenseModule(
        code: "ProviderEancom",
        cryptoLicensingFeature: 202,
        type: "PROV",
        alias: "eancom",
        opDataLabelResource: 61853,
        name: "EANCOM",
        imageUrl: "https://cdn.vendor.example/icons/connector-eancom-logo-128x128.png"));

    // Feature 329. A later Udf entry carries the same number; only codes must be unique, so both
    // register.
    _AddSafe(new LicenseModule(
        code: "ProviderEasyflex",
        cryptoLicensingFeature: 329,
        type: "PROV",
        alias: "easyflex",
        opDataLabelResource: 78972,
        name: "Easyflex",
        imageUrl: "https://cdn.vendor.example/icons/connector-easyflex-logo-128x128.png"));

    // Feature 98 with alias "ecbexchange".
    _AddSafe(new LicenseModule(
        code: "ProviderEcbExchangeRates",
        cryptoLicensingFeature: 98,
        type: "PROV",
        alias: "ecbexchange",
        opDataLabelResource: 31637,
        name: "ECB Exchange Rates",
        imageUrl: "https://cdn.vendor.example/icons/connector-ecbexchange-logo-128x128.png"));

    // Feature 201 with label 61852.
    _AddSafe(new LicenseModule(
        code: "ProviderEdifact",
        cryptoLicensingFeature: 201,
        type: "PROV",
        alias: "edifact",
        opDataLabelResource: 61852,
        name: "EDIFACT",
        imageUrl: "https://cdn.vendor.example/icons/connector-edifact-logo-128x128.png"));

    // Feature 50 with alias "eol". The following variants share its image address.
    _AddSafe(new LicenseModule(
        code: "ProviderExactOnline",
        cryptoLicensingFeature: 50,
        type: "PROV",
        alias: "eol",
        opDataLabelResource: 31560,
        name: "Exact Online Combined",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-logo-128x128.png"));

    // Feature 345 with alias "eolpremium".
    _AddSafe(new LicenseModule(
        code: "ProviderExactOnlinePremium",
        cryptoLicensingFeature: 345,
        type: "PROV",
        alias: "eolpremium",
        opDataLabelResource: 84580,
        name: "Exact Online Premium",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-logo-128x128.png"));

    // Feature 14 with alias "eolrest", one above the XML variant's 13.
    _AddSafe(new LicenseModule(
        code: "ProviderExactOnlineRest",
        cryptoLicensingFeature: 14,
        type: "PROV",
        alias: "eolrest",
        opDataLabelResource: 31572,
        name: "Exact Online REST",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-logo-128x128.png"));

    // Feature 13 with alias "eolxml" and label 31573.
    _AddSafe(new LicenseModule(
        code: "ProviderExactOnlineXml",
        cryptoLicensingFeature: 13,
        type: "PROV",
        alias: "eolxml",
        opDataLabelResource: 31573,
        name: "Exact Online XML",
        imageUrl: "https://cdn.vendor.example/icons/connector-exact-online-logo-128x128.png"));

    // Feature 17 with alias "excel".
    _AddSafe(new LicenseModule(
        code: "ProviderExcel",
        cryptoLicensingFeature: 17,
        type: "PROV",
        alias: "excel",
        opDataLabelResource: 31563,
        name: "Excel",
        imageUrl: "https://cdn.vendor.example/icons/connector-excel-logo-128x128.png"));

    // Feature 208 with alias "ezbase".
    _AddSafe(new LicenseModule(
        code: "ProviderEzBase",
        cryptoLicensingFeature: 208,
        type: "PROV",
        alias: "ezbase",
        opDataLabelResource: 48771,
        name: "EZ-Base",
        imageUrl: "https://cdn.vendor.example/icons/connector-ezbase-logo-128x128.png"));

    // Feature 53 with label 31590.
    _AddSafe(new LicenseModule(
        code: "ProviderFacebook",
        cryptoLicensingFeature: 53,
        type: "PROV",
        alias: "facebook",
        opDataLabelResource: 31590,
        name: "Facebook",
        imageUrl: "https://cdn.vendor.example/icons/connector-facebook-logo-128x128.png"));

    // Feature 135 with label 36984.
    _AddSafe(new LicenseModule(
        code: "ProviderFatSecret",
        cryptoLicensingFeature: 135,
        type: "PROV",
        alias: "fatsecret",
        opDataLabelResource: 36984,
        name: "FatSecret",
        imageUrl: "https://cdn.vendor.example/icons/connector-fatsecret-logo-128x128.png"));

    // Feature 256 with alias "firebird".
    _AddSafe(new LicenseModule(
        code: "ProviderFirebird",
        cryptoLicensingFeature: 256,
        type: "PROV",
        alias: "firebird",
        opDataLabelResource: 62707,
        name: "Firebird",
        imageUrl: "https://cdn.vendor.example/icons/connector-firebird-logo-128x128.png"));

    // Feature 322 with label 74869.
    _AddSafe(new LicenseModule(
        code: "ProviderFiscaalGemak",
        cryptoLicensingFeature: 322,
        type: "PROV",
        alias: "fiscaalgemak",
        opDataLabelResource: 74869,
        name: "Fiscaal Gemak",
        imageUrl: "https://cdn.vendor.example/icons/connector-fiscaal-gemak-logo-128x128.png"));

    // Feature 339 with label 84180.
    _AddSafe(new LicenseModule(
        code: "ProviderFortnox",
        cryptoLicensingFeature: 339,
        type: "PROV",
        alias: "fortnox",
        opDataLabelResource: 84180,
        name: "Fortnox",
        imageUrl: "https://cdn.vendor.example/icons/connector-fortnox-logo-128x128.png"));

    // Feature 257. The name lists three formats, so a single entry covers all of them.
    _AddSafe(new LicenseModule(
        code: "ProviderFoxpro",
        cryptoLicensingFeature: 257,
        type: "PROV",
        alias: "foxpro",
        opDataLabelResource: 62708,
        name: "Foxpro, DBase, Clipper",
        imageUrl: "https://cdn.vendor.example/icons/connector-foxpro-logo-128x128.png"));

    // Feature 90 with label 31629. It shares its image with the next entry.
    _AddSafe(new LicenseModule(
        code: "ProviderFreshdesk",
        cryptoLicensingFeature: 90,
        type: "PROV",
        alias: "freshdesk",
        opDataLabelResource: 31629,
        name: "Freshdesk",
        imageUrl: "https://cdn.vendor.example/icons/connector-freshdesk-logo-128x128.png"));

    // Feature 350 with alias "freshservice".
    _AddSafe(new LicenseModule(
        code: "ProviderFreshservice",
        cryptoLicensingFeature: 350,
        type: "PROV",
        alias: "freshservice",
        opDataLabelResource: 85161,
        name: "Freshservice",
        imageUrl: "https://cdn.vendor.example/icons/connector-freshdesk-logo-128x128.png"));

    // Feature 204 with alias "ftp". The secure variant further down uses 205.
    _AddSafe(new LicenseModule(
        code: "ProviderFtp",
        cryptoLicensingFeature: 204,
        type: "PROV",
        alias: "ftp",
        opDataLabelResource: 47110,
        name: "FTP",
        imageUrl: "https://cdn.vendor.example/icons/connector-ftp-logo-128x128.png"));

    // Feature 334 with label 83421.
    _AddSafe(new LicenseModule(
        code: "ProviderGitHub",
        cryptoLicensingFeature: 334,
        type: "PROV",
        alias: "github",
        opDataLabelResource: 83421,
        name: "GitHub",
        imageUrl: "https://cdn.vendor.example/icons/connector-github-logo-128x128.png"));

    // Feature 92 with label 31631.
    _AddSafe(new LicenseModule(
        code: "ProviderGitLab",
        cryptoLicensingFeature: 92,
        type: "PROV",
        alias: "gitlab",
        opDataLabelResource: 31631,
        name: "GitLab",
        imageUrl: "https://cdn.vendor.example/icons/connector-git-lab-logo-128x128.png"));

    // Feature 63 with alias "google".
    _AddSafe(new LicenseModule(
        code: "ProviderGoogle",
        cryptoLicensingFeature: 63,
        type: "PROV",
        alias: "google",
        opDataLabelResource: 31610,
        name: "Google",
        imageUrl: "https://cdn.vendor.example/icons/connector-google-logo-128x128.png"));

    // Feature 320 with alias "gripp".
    _AddSafe(new LicenseModule(
        code: "ProviderGrippCrm",
        cryptoLicensingFeature: 320,
        type: "PROV",
        alias: "gripp",
        opDataLabelResource: 74847,
        name: "Gripp CRM",
        imageUrl: "https://cdn.vendor.example/icons/connector-gripp-crm-logo-128x128.png"));

    // Feature 139 with label 36987.
    _AddSafe(new LicenseModule(
        code: "ProviderHarvest",
        cryptoLicensingFeature: 139,
        type: "PROV",
        alias: "harvest",
        opDataLabelResource: 36987,
        name: "Harvest",
        imageUrl: "https://cdn.vendor.example/icons/connector-harvest-logo-128x128.png"));

    // Feature 200 with label 61851.
    _AddSafe(new LicenseModule(
        code: "ProviderHipaa",
        cryptoLicensingFeature: 200,
        type: "PROV",
        alias: "hipaa",
        opDataLabelResource: 61851,
        name: "HIPAA",
        imageUrl: "https://cdn.vendor.example/icons/connector-hipaa-logo-128x128.png"));

    // Feature 355 with label 83161.
    _AddSafe(new LicenseModule(
        code: "ProviderHoreko",
        cryptoLicensingFeature: 355,
        type: "PROV",
        alias: "horeko",
        opDataLabelResource: 83161,
        name: "Horeko",
        imageUrl: "https://cdn.vendor.example/icons/connector-horeko-logo-128x128.png"));

    // Feature 311 with label 73907.
    _AddSafe(new LicenseModule(
        code: "ProviderHubSpot",
        cryptoLicensingFeature: 311,
        type: "PROV",
        alias: "hubspot",
        opDataLabelResource: 73907,
        name: "HubSpot",
        imageUrl: "https://cdn.vendor.example/icons/connector-hubspot-logo-128x128.png"));

    // Feature 15 with alias "db2".
    _AddSafe(new LicenseModule(
        code: "ProviderIbmDb2",
        cryptoLicensingFeature: 15,
        type: "PROV",
        alias: "db2",
        opDataLabelResource: 31564,
        name: "IBM DB2/UDB",
        imageUrl: "https://cdn.vendor.example/icons/connector-db2-logo-128x128.png"));

    // Feature 83 with alias "inmem". The code is longer than the alias.
    _AddSafe(new LicenseModule(
        code: "ProviderInMemoryStorage",
        cryptoLicensingFeature: 83,
        type: "PROV",
        alias: "inmem",
        opDataLabelResource: 31622,
        name: "In Memory",
        imageUrl: "https://cdn.vendor.example/icons/connector-inmem-logo-128x128.png"));

    // Feature 386, the highest crypto licensing number in the catalogue.
    _AddSafe(new LicenseModule(
        code: "ProviderInspectlet",
        cryptoLicensingFeature: 386,
        type: "PROV",
        alias: "inspectlet",
        opDataLabelResource: 93486,
        name: "Inspectlet",
        imageUrl: "https://cdn.vendor.example/icons/connector-inspectlet-logo-128x128.png"));

    // Feature 62 with label 31609.
    _AddSafe(new LicenseModule(
        code: "ProviderInstagram",
        cryptoLicensingFeature: 62,
        type: "PROV",
        alias: "instagram",
        opDataLabelResource: 31609,
        name: "Instagram",
        imageUrl: "https://cdn.vendor.example/icons/connector-instagram-logo-128x128.png"));

    // Feature 286 with label 64425.
    _AddSafe(new LicenseModule(
        code: "ProviderInterbase",
        cryptoLicensingFeature: 286,
        type: "PROV",
        alias: "interbase",
        opDataLabelResource: 64425,
        name: "Interbase",
        imageUrl: "https://cdn.vendor.example/icons/connector-interbase-logo-128x128.png"));

    // Feature 342 with alias "internal".
    _AddSafe(new LicenseModule(
        code: "ProviderInternal",
        cryptoLicensingFeature: 342,
        type: "PROV",
        alias: "internal",
        opDataLabelResource: 84340,
        name: "Internal",
        imageUrl: "https://cdn.vendor.example/icons/connector-internal-logo-128x128.png"));

    // Feature 125 with alias "adonet". The name is in lower case as stored.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixAdoNet",
        cryptoLicensingFeature: 125,
        type: "PROV",
        alias: "adonet",
        opDataLabelResource: 66767,
        name: "ado.net",
        imageUrl: "https://cdn.vendor.example/icons/connector-iat-logo-128x128.png"));

    // Feature 284 with alias "bridgeonline". The product entry of the same name uses feature 370.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixBridgeOnline",
        cryptoLicensingFeature: 284,
        type: "PROV",
        alias: "bridgeonline",
        opDataLabelResource: 64365,
        name: "Draritix Bridge Online",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-bridge-online-logo-128x128.png"));

    // Feature 349 with label 74890.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixBusiness",
        cryptoLicensingFeature: 349,
        type: "PROV",
        alias: "draritixbusiness",
        opDataLabelResource: 74890,
        name: "Draritix Business",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-business-logo-128x128.png"));

    // Feature 191, one of the run 188 to 192 used by the connector entries for own products.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixBusinessForOutlook",
        cryptoLicensingFeature: 191,
        type: "PROV",
        alias: "draritixbusinessforoutlook",
        opDataLabelResource: 41535,
        name: "Draritix Business for Outlook",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-business-for-outlook-logo-128x128.png"));

    // Feature 347 with alias "draritixcloud". It shares its image with the OAuth variant next.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixCloud",
        cryptoLicensingFeature: 347,
        type: "PROV",
        alias: "draritixcloud",
        opDataLabelResource: 74894,
        name: "Draritix Cloud",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-cloud-logo-128x128.png"));

    // Feature 346, one below the previous entry, with label 84581.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixCloudOAuth",
        cryptoLicensingFeature: 346,
        type: "PROV",
        alias: "draritixcloudoauth",
        opDataLabelResource: 84581,
        name: "Draritix Cloud OAuth",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-cloud-logo-128x128.png"));

    // Feature 190 with label 41534. It shares its image with the Word variant.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixCompositionForPowerPoint",
        cryptoLicensingFeature: 190,
        type: "PROV",
        alias: "draritixcompositionforpowerpoint",
        opDataLabelResource: 41534,
        name: "Draritix Composition for PowerPoint",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-composition-logo-128x128.png"));

    // Feature 189 with label 41533.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixCompositionForWord",
        cryptoLicensingFeature: 189,
        type: "PROV",
        alias: "draritixcompositionforword",
        opDataLabelResource: 41533,
        name: "Draritix Composition for Word",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-composition-logo-128x128.png"));

    // Feature 188, the start of the 188 to 192 run.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixControl",
        cryptoLicensingFeature: 188,
        type: "PROV",
        alias: "draritixcontrol",
        opDataLabelResource: 41532,
        name: "Draritix Control",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-control-logo-128x128.png"));

    // Feature 380 with alias "conncrdserver". It shares its image with the OAuth credentials entry
    // below.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixCredentialsServer",
        cryptoLicensingFeature: 380,
        type: "PROV",
        alias: "conncrdserver",
        opDataLabelResource: 93104,
        name: "Connect via Draritix Credentials Server",
        imageUrl: "https://cdn.vendor.example/icons/connector-oauthcredentialsserver-logo-128x128.png"));

    // Feature 177 with label 41047. The customer service, producer, registration and estate
    // entries use 176 to 179.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixCustomerService",
        cryptoLicensingFeature: 177,
        type: "PROV",
        alias: "draritixcustomerservice",
        opDataLabelResource: 41047,
        name: "Draritix Customer Service",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritixcustomerservice-logo-128x128.png"));

    // Feature 141 with alias "datacache".
    _AddSafe(new LicenseModule(
        code: "ProviderObtaRelCache",
        cryptoLicensingFeature: 141,
        type: "PROV",
        alias: "datacache",
        opDataLabelResource: 39310,
        name: "Draritix Data Cache",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-data-replicator-logo-128x128.png"));

    // Feature 230 with alias "datacloud".
    _AddSafe(new LicenseModule(
        code: "ProviderObtaRelCloud",
        cryptoLicensingFeature: 230,
        type: "PROV",
        alias: "datacloud",
        opDataLabelResource: 54527,
        name: "Draritix Data Cloud",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-data-cloud-logo-128x128.png"));

    // Feature 179 with label 41049. The name covers two products with one entry.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixEstate",
        cryptoLicensingFeature: 179,
        type: "PROV",
        alias: "draritixestate",
        opDataLabelResource: 41049,
        name: "Draritix Vision/Estate",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritixestate-logo-128x128.png"));

    // Feature 176 with label 41046.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixProducer",
        cryptoLicensingFeature: 176,
        type: "PROV",
        alias: "draritixproducer",
        opDataLabelResource: 41046,
        name: "Draritix Producer",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritixproducer-logo-128x128.png"));

    // Feature 192, the end of the 188 to 192 run.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixVisionForOutlook",
        cryptoLicensingFeature: 192,
        type: "PROV",
        alias: "draritixvisionforoutlook",
        opDataLabelResource: 41536,
        name: "Draritix Vision for Outlook",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-vision-logo-128x128.png"));

    // Feature 178. imageUrl is null rather than empty.
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixWebhookRegistration",
        cryptoLicensingFeature: 178,
        type: "PROV",
        alias: "draritixwebhookregistration",
        opDataLabelResource: 41048,
        name: "Draritix Webhook Registration",
        imageUrl: null));

    // Feature 49 with the two-letter alias "ws".
    _AddSafe(new LicenseModule(
        code: "ProviderDraritixWebService",
        cryptoLicensingFeature: 49,
        type: "PROV",
        alias: "ws",
        opDataLabelResource: 31587,
        name: "Draritix Web Service",
        imageUrl: "https://cdn.vendor.example/icons/connector-draritix-web-service-logo-128x128.png"));

    // Feature 323. The alias "ionbiz" and the name differ from the code.
    _AddSafe(new LicenseModule(
        code: "ProviderIonProjects",
        cryptoLicensingFeature: 323,
        type: "PROV",
        alias: "ionbiz",
        opDataLabelResource: 75493,
        name: "Visma ionBIZ",
        imageUrl: "https://cdn.vendor.example/icons/connector-ion-biz-logo-128x128.png"));

    // Feature 99 with alias "kadaster".
    _AddSafe(new LicenseModule(
        code: "ProviderKadaster",
        cryptoLicensingFeature: 99,
        type: "PROV",
        alias: "kadaster",
        opDataLabelResource: 31638,
        name: "Kadaster",
        imageUrl: "https://cdn.vendor.example/icons/connector-kadaster-logo-128x128.png"));

    // Feature 126 with label 33498.
    _AddSafe(new LicenseModule(
        code: "ProviderKeePass",
        cryptoLicensingFeature: 126,
        type: "PROV",
        alias: "keepass",
        opDataLabelResource: 33498,
        name: "KeePass",
        imageUrl: "https://cdn.vendor.example/icons/connector-keepass-logo-128x128.png"));

    // Feature 300 with label 66748.
    _AddSafe(new LicenseModule(
        code: "ProviderKnack",
        cryptoLicensingFeature: 300,
        type: "PROV",
        alias: "knack",
        opDataLabelResource: 66748,
        name: "Knack",
        imageUrl: "https://cdn.vendor.example/icons/connector-knack-logo-128x128.png"));

    // First of the KOOP entries, which use features 358 to 369 and labels 87967 to 87979 in an
    // order that is not alphabetical.
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlBwb",
        cryptoLicensingFeature: 365,
        type: "PROV",
        alias: "koopbwb",
        opDataLabelResource: 87974,
        name: "KOOP BWB",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-bwb-logo-128x128.png"));

    // Feature 364 with alias "koopcvdr".
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlCvdr",
        cryptoLicensingFeature: 364,
        type: "PROV",
        alias: "koopcvdr",
        opDataLabelResource: 87973,
        name: "KOOP CVDR",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-cvdr-logo-128x128.png"));

    // Feature 366 with alias "kooper".
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlEuropeseRichtlijnen",
        cryptoLicensingFeature: 366,
        type: "PROV",
        alias: "kooper",
        opDataLabelResource: 87975,
        name: "KOOP Europese Richtlijnen",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-europese-richtlijnen-logo-128x128.png"));

    // Feature 358, the lowest KOOP number, with label 87967.
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlOfficielePublicaties",
        cryptoLicensingFeature: 358,
        type: "PROV",
        alias: "koopop",
        opDataLabelResource: 87967,
        name: "KOOP Officiele Publicaties",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-officiele-publicaties-logo-128x128.png"));

    // Feature 363 with alias "koopplooi".
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlPlooi",
        cryptoLicensingFeature: 363,
        type: "PROV",
        alias: "koopplooi",
        opDataLabelResource: 87972,
        name: "KOOP PLOOI",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-plooi-logo-128x128.png"));

    // Feature 367 with alias "kooppucod".
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlPucOpenData",
        cryptoLicensingFeature: 367,
        type: "PROV",
        alias: "kooppucod",
        opDataLabelResource: 87976,
        name: "KOOP PUC Open Data",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-puc-open-data-logo-128x128.png"));

    // Feature 359 with label 87968.
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlSamenwerkendeCatalogi",
        cryptoLicensingFeature: 359,
        type: "PROV",
        alias: "koopsc",
        opDataLabelResource: 87968,
        name: "KOOP Samenwerkende Catalogi",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-samenwerkende-catalogi-logo-128x128.png"));

    // Feature 360 with alias "koopsgd".
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlSgDigitaal",
        cryptoLicensingFeature: 360,
        type: "PROV",
        alias: "koopsgd",
        opDataLabelResource: 87969,
        name: "KOOP SG Digitaal",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-sg-digitaal-logo-128x128.png"));

    // Feature 369, the highest KOOP number, with label 87979.
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlStaatsalmanak",
        cryptoLicensingFeature: 369,
        type: "PROV",
        alias: "koopsa",
        opDataLabelResource: 87979,
        name: "KOOP Staatsalmanak",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-staatsalmanak-logo-128x128.png"));

    // Feature 361 with alias "kooptr".
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlTuchtrecht",
        cryptoLicensingFeature: 361,
        type: "PROV",
        alias: "kooptr",
        opDataLabelResource: 87970,
        name: "KOOP Tuchtrecht",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-tuchtrecht-logo-128x128.png"));

    // Feature 362 with alias "koopvb".
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlVerdragenbank",
        cryptoLicensingFeature: 362,
        type: "PROV",
        alias: "koopvb",
        opDataLabelResource: 87971,
        name: "KOOP Verdragenbank",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-verdragenbank-logo-128x128.png"));

    // Feature 368 with label 87978. Label 87977 is not used among these entries.
    _AddSafe(new LicenseModule(
        code: "ProviderKoopNlWetgevingskader",
        cryptoLicensingFeature: 368,
        type: "PROV",
        alias: "koopwd",
        opDataLabelResource: 87978,
        name: "KOOP Wetgevingskader",
        imageUrl: "https://cdn.vendor.example/icons/connector-koop-wetgevingskader-logo-128x128.png"));

    // Type, alias, name and image are empty strings and the label resource is null. Only the code
    // and feature 343 carry information, so consumers relying on name or type get empty values.
    _AddSafe(new LicenseModule(
        code: "ProviderLastResort",
        cryptoLicensingFeature: 343,
        type: "",
        alias: "",
        opDataLabelResource: null,
        name: "",
        imageUrl: ""));

    // Same empty pattern as the entry above, with feature 348.
    _AddSafe(new LicenseModule(
        code: "ProviderLastResortOnWindows",
        cryptoLicensingFeature: 348,
        type: "",
        alias: "",
        opDataLabelResource: null,
        name: "",
        imageUrl: ""));

    // Feature 16 with alias "ldap".
    _AddSafe(new LicenseModule(
        code: "ProviderLdap",
        cryptoLicensingFeature: 16,
        type: "PROV",
        alias: "ldap",
        opDataLabelResource: 31565,
        name: "LDAP",
        imageUrl: "https://cdn.vendor.example/icons/connector-ldap-logo-128x128.png"));

    // Feature 52 with label 31589.
    _AddSafe(new LicenseModule(
        code: "ProviderLinkedIn",
        cryptoLicensingFeature: 52,
        type: "PROV",
        alias: "linkedin",
        opDataLabelResource: 31589,
        name: "LinkedIn",
        imageUrl: "https://cdn.vendor.example/icons/connector-linkedin-logo-128x128.png"));

    // Feature 338 with label 83843.
    _AddSafe(new LicenseModule(
        code: "ProviderLocalazy",
        cryptoLicensingFeature: 338,
        type: "PROV",
        alias: "localazy",
        opDataLabelResource: 83843,
        name: "Localazy",
        imageUrl: "https://cdn.vendor.example/icons/connector-localazy-logo-128x128.png"));

    // Feature 18. imageUrl is an empty string, not null.
    _AddSafe(new LicenseModule(
        code: "ProviderLogging",
        cryptoLicensingFeature: 18,
        type: "PROV",
        alias: "logging",
        opDataLabelResource: 31566,
        name: "Logging",
        imageUrl: ""));

    // Feature 304 with alias "cor".
    _AddSafe(new LicenseModule(
        code: "ProviderLogiusCor",
        cryptoLicensingFeature: 304,
        type: "PROV",
        alias: "cor",
        opDataLabelResource: 68147,
        name: "Logius COR",
        imageUrl: "https://cdn.vendor.example/icons/connector-logius-cor-logo-128x128.png"));

    // Feature 255 with alias "lnlrest". It shares its image with the SOAP variant below at 87.
    _AddSafe(new LicenseModule(
        code: "ProviderLoketNlRest",
        cryptoLicensingFeature: 255,
        type: "PROV",
        alias: "lnlrest",
        opDataLabelResource: 62706,
        name: "Loket.nl (REST)",
        imageUrl: "https://cdn.vendor.example/icons/connector-loket-nl-logo-128x128.png"));

    // Feature 87 with alias "loketnl".
    _AddSafe(new LicenseModule(
        code: "ProviderLoketNlSoap",
        cryptoLicensingFeature: 87,
        type: "PROV",
        alias: "loketnl",
        opDataLabelResource: 31626,
        name: "Loket.nl (SOAP)",
        imageUrl: "https://cdn.vendor.example/icons/connector-loket-nl-logo-128x128.png"));

    // Feature 81 with label 31620.
    _AddSafe(new LicenseModule(
        code: "ProviderMagento",
        cryptoLicensingFeature: 81,
        type: "PROV",
        alias: "magento",
        opDataLabelResource: 31620,
        name: "Magento",
        imageUrl: "https://cdn.vendor.example/icons/connector-magento-logo-128x128.png"));

    // Feature 114 with alias "mail".
    _AddSafe(new LicenseModule(
        code: "ProviderMail",
        cryptoLicensingFeature: 114,
        type: "PROV",
        alias: "mail",
        opDataLabelResource: 31645,
        name: "Mail",
        imageUrl: "https://cdn.vendor.example/icons/connector-mail-logo-128x128.png"));

    // Feature 136 with label 36985.
    _AddSafe(new LicenseModule(
        code: "ProviderMailChimp",
        cryptoLicensingFeature: 136,
        type: "PROV",
        alias: "mailchimp",
        opDataLabelResource: 36985,
        name: "MailChimp",
        imageUrl: "https://cdn.vendor.example/icons/connector-mailchimp-logo-128x128.png"));

    // Feature 19 with an empty-string image, like the logging entry.
    _AddSafe(new LicenseModule(
        code: "ProviderMapping",
        cryptoLicensingFeature: 19,
        type: "PROV",
        alias: "mapping",
        opDataLabelResource: 31567,
        name: "Mapping",
        imageUrl: ""));

    // Feature 385, next to the later entry at 384.
    _AddSafe(new LicenseModule(
        code: "ProviderMatomo",
        cryptoLicensingFeature: 385,
        type: "PROV",
        alias: "matomo",
        opDataLabelResource: 93485,
        name: "Matomo",
        imageUrl: "https://cdn.vendor.example/icons/connector-matomo-logo-128x128.png"));

    // Feature 101 with label 31640.
    _AddSafe(new LicenseModule(
        code: "ProviderMendix",
        cryptoLicensingFeature: 101,
        type: "PROV",
        alias: "mendix",
        opDataLabelResource: 31640,
        name: "Mendix",
        imageUrl: "https://cdn.vendor.example/icons/connector-mendix-logo-128x128.png"));

    // Feature 294 with alias "clonenote".
    _AddSafe(new LicenseModule(
        code: "ProviderMicrosoftCloudOneNote",
        cryptoLicensingFeature: 294,
        type: "PROV",
        alias: "clonenote",
        opDataLabelResource: 64766,
        name: "Microsoft OneNote (online)",
        imageUrl: "https://cdn.vendor.example/icons/connector-clonenote-logo-128x128.png"));

    // Feature 82 with alias "graph".
    _AddSafe(new LicenseModule(
        code: "ProviderMicrosoftGraph",
        cryptoLicensingFeature: 82,
        type: "PROV",
        alias: "graph",
        opDataLabelResource: 31621,
        name: "Microsoft Graph",
        imageUrl: "https://cdn.vendor.example/icons/connector-microsoft-graph-logo-128x128.png"));

    // Feature 251 with label 62671.
    _AddSafe(new LicenseModule(
        code: "ProviderMinox",
        cryptoLicensingFeature: 251,
        type: "PROV",
        alias: "minox",
        opDataLabelResource: 62671,
        name: "Minox",
        imageUrl: "https://cdn.vendor.example/icons/connector-minox-logo-128x128.png"));

    // Feature 335 with alias "mkg".
    _AddSafe(new LicenseModule(
        code: "ProviderMkg",
        cryptoLicensingFeature: 335,
        type: "PROV",
        alias: "mkg",
        opDataLabelResource: 83460,
        name: "MKG (Metaal Kennis Groep)",
        imageUrl: "https://cdn.vendor.example/icons/connector-mkg-logo-128x128.png"));

    // Feature 325 with label 76389.
    _AddSafe(new LicenseModule(
        code: "ProviderMollie",
        cryptoLicensingFeature: 325,
        type: "PROV",
        alias: "mollie",
        opDataLabelResource: 76389,
        name: "Mollie",
        imageUrl: "https://cdn.vendor.example/icons/connector-mollie-logo-128x128.png"));

    // Feature 258 with label 62709.
    _AddSafe(new LicenseModule(
        code: "ProviderMongoDb",
        cryptoLicensingFeature: 258,
        type: "PROV",
        alias: "mongodb",
        opDataLabelResource: 62709,
        name: "Mongodb",
        imageUrl: "https://cdn.vendor.example/icons/connector-mongodb-logo-128x128.png"));

    // Feature 20 with alias "mysql".
    _AddSafe(new LicenseModule(
        code: "ProviderMySql",
        cryptoLicensingFeature: 20,
        type: "PROV",
        alias: "mysql",
        opDataLabelResource: 31568,
        name: "MySQL",
        imageUrl: "https://cdn.vendor.example/icons/connector-mysql-logo-128x128.png"));

    // Null feature, so the conversion method returns null for this code.
    _AddSafe(new LicenseModule(
        code: "ProviderMoneybird",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "moneybird",
        opDataLabelResource: 94923,
        name: "Moneybird",
        imageUrl: "https://cdn.vendor.example/icons/connector-moneybird-logo-128x128.png"));

    // Null feature. It shares its image with the older entry at 74.
    _AddSafe(new LicenseModule(
        code: "ProviderNmbrsRest",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "nmbrsrest",
        opDataLabelResource: 94963,
        name: "Nmbrs REST",
        imageUrl: "https://cdn.vendor.example/icons/connector-nmbrs-logo-128x128.png"));

    // Feature 106 with alias "nasa".
    _AddSafe(new LicenseModule(
        code: "ProviderNasa",
        cryptoLicensingFeature: 106,
        type: "PROV",
        alias: "nasa",
        opDataLabelResource: 31644,
        name: "NASA",
        imageUrl: "https://cdn.vendor.example/icons/connector-nasa-logo-128x128.png"));

    // Feature 253 with alias "pep".
    _AddSafe(new LicenseModule(
        code: "ProviderNedapPep",
        cryptoLicensingFeature: 253,
        type: "PROV",
        alias: "pep",
        opDataLabelResource: 62673,
        name: "NEDAP PEP",
        imageUrl: "https://cdn.vendor.example/icons/connector-pep-nedap-logo-128x128.png"));

    // Feature 115 with label 31646.
    _AddSafe(new LicenseModule(
        code: "ProviderNetSuite",
        cryptoLicensingFeature: 115,
        type: "PROV",
        alias: "netsuite",
        opDataLabelResource: 31646,
        name: "NetSuite",
        imageUrl: "https://cdn.vendor.example/icons/connector-netsuite-logo-128x128.png"));

    // Feature 384 with label 93484.
    _AddSafe(new LicenseModule(
        code: "ProviderNextcloud",
        cryptoLicensingFeature: 384,
        type: "PROV",
        alias: "nextcloud",
        opDataLabelResource: 93484,
        name: "Nextcloud",
        imageUrl: "https://cdn.vendor.example/icons/connector-nextcloud-logo-128x128.png"));

    // Feature 132 with label 36981.
    _AddSafe(new LicenseModule(
        code: "ProviderNimble",
        cryptoLicensingFeature: 132,
        type: "PROV",
        alias: "nimble",
        opDataLabelResource: 36981,
        name: "Nimble",
        imageUrl: "https://cdn.vendor.example/icons/connector-nimble-logo-128x128.png"));

    // Feature 74 with alias "nmbrs". The REST entry above has no feature number.
    _AddSafe(new LicenseModule(
        code: "ProviderNmbrsNl",
        cryptoLicensingFeature: 74,
        type: "PROV",
        alias: "nmbrs",
        opDataLabelResource: 31616,
        name: "Nmbrs",
        imageUrl: "https://cdn.vendor.example/icons/connector-nmbrs-logo-128x128.png"));

    // The third entry with empty type, alias, name and image and a null label. Only feature 344
    // and the code are set.
    _AddSafe(new LicenseModule(
        code: "ProviderNotAvailable",
        cryptoLicensingFeature: 344,
        type: "",
        alias: "",
        opDataLabelResource: null,
        name: "",
        imageUrl: ""));

    // Null feature with label 94743.
    _AddSafe(new LicenseModule(
        code: "ProviderNotubiz",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "notubiz",
        opDataLabelResource: 94743,
        name: "Notubiz",
        imageUrl: "https://cdn.vendor.example/icons/connector-notubiz-logo-128x128.png"));

    // Feature 375 with alias "oauthcredentialsserver".
    _AddSafe(new LicenseModule(
        code: "ProviderOAuthCredentialsServer",
        cryptoLicensingFeature: 375,
        type: "PROV",
        alias: "oauthcredentialsserver",
        opDataLabelResource: 93124,
        name: "OAuth via Draritix Credentials Server",
        imageUrl: "https://cdn.vendor.example/icons/connector-oauthcredentialsserver-logo-128x128.png"));

    // Feature 122 with a null image. The three OAuth entries use 122 to 124.
    _AddSafe(new LicenseModule(
        code: "ProviderOAuthHeadless",
        cryptoLicensingFeature: 122,
        type: "PROV",
        alias: "oauthheadless",
        opDataLabelResource: 32216,
        name: "OAuth Headless",
        imageUrl: null));

    // Feature 124 with a null image.
    _AddSafe(new LicenseModule(
        code: "ProviderOAuthWebBrowser",
        cryptoLicensingFeature: 124,
        type: "PROV",
        alias: "oauthwebbrowser",
        opDataLabelResource: 32218,
        name: "OAuth Web Browser",
        imageUrl: null));

    // Feature 123 with a null image and label 32217.
    _AddSafe(new LicenseModule(
        code: "ProviderOAuthWindowsForms",
        cryptoLicensingFeature: 123,
        type: "PROV",
        alias: "oauthwindowsforms",
        opDataLabelResource: 32217,
        name: "OAuth Windows Forms",
        imageUrl: null));

    // Feature 250 with alias "octo".
    _AddSafe(new LicenseModule(
        code: "ProviderOctopus",
        cryptoLicensingFeature: 250,
        type: "PROV",
        alias: "octo",
        opDataLabelResource: 62670,
        name: "Octopus",
        imageUrl: "https://cdn.vendor.example/icons/connector-octopus-logo-128x128.png"));

    // Feature 22 with alias "odata".
    _AddSafe(new LicenseModule(
        code: "ProviderOdata",
        cryptoLicensingFeature: 22,
        type: "PROV",
        alias: "odata",
        opDataLabelResource: 31575,
        name: "OData",
        imageUrl: "https://cdn.vendor.example/icons/connector-odata-logo-128x128.png"));

    // Feature 23 with alias "odbc".
    _AddSafe(new LicenseModule(
        code: "ProviderOdbc",
        cryptoLicensingFeature: 23,
        type: "PROV",
        alias: "odbc",
        opDataLabelResource: 31576,
        name: "ODBC",
        imageUrl: "https://cdn.vendor.example/icons/connector-odbc-logo-128x128.png"));

    // Feature 327 with label 76876.
    _AddSafe(new LicenseModule(
        code: "ProviderOdoo",
        cryptoLicensingFeature: 327,
        type: "PROV",
        alias: "odoo",
        opDataLabelResource: 76876,
        name: "Odoo",
        imageUrl: "https://cdn.vendor.example/icons/connector-odoo-logo-128x128.png"));

    // Feature 117 with alias "openarch".
    _AddSafe(new LicenseModule(
        code: "ProviderOpenArch",
        cryptoLicensingFeature: 117,
        type: "PROV",
        alias: "openarch",
        opDataLabelResource: 31648,
        name: "OpenArch",
        imageUrl: "https://cdn.vendor.example/icons/connector-open-arch-logo-128x128.png"));

    // Null feature with alias "obv".
    _AddSafe(new LicenseModule(
        code: "ProviderOpenBesluitvorming",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "obv",
        opDataLabelResource: 94323,
        name: "Open Besluitvorming",
        imageUrl: "https://cdn.vendor.example/icons/connector-open-besluitvorming-logo-128x128.png"));

    // Feature 203 with alias "openexchangerates".
    _AddSafe(new LicenseModule(
        code: "ProviderOpenExchangeRates",
        cryptoLicensingFeature: 203,
        type: "PROV",
        alias: "openexchangerates",
        opDataLabelResource: 47065,
        name: "Open Exchange Rates",
        imageUrl: "https://cdn.vendor.example/icons/connector-openexchangerates-logo-128x128.png"));

    // Feature 127 with alias "openondrwijs", spelled as stored.
    _AddSafe(new LicenseModule(
        code: "ProviderOpenOnderwijsData",
        cryptoLicensingFeature: 127,
        type: "PROV",
        alias: "openondrwijs",
        opDataLabelResource: 36976,
        name: "Open Onderwijs Data",
        imageUrl: "https://cdn.vendor.example/icons/connector-openondrwijs-logo-128x128.png"));

    // Feature 97 with label 31636.
    _AddSafe(new LicenseModule(
        code: "ProviderOpenSpendingNl",
        cryptoLicensingFeature: 97,
        type: "PROV",
        alias: "openspendingnl",
        opDataLabelResource: 31636,
        name: "OpenSpending.nl",
        imageUrl: "https://cdn.vendor.example/icons/connector-openspendingnl-logo-128x128.png"));

    // Feature 306. Alias "oraclemanaged" and label 31578 are the same as the later entry at 25, so
    // alias and label do not identify a single definition; only the code does.
    _AddSafe(new LicenseModule(
        code: "ProviderOracleCore",
        cryptoLicensingFeature: 306,
        type: "PROV",
        alias: "oraclemanaged",
        opDataLabelResource: 31578,
        name: "Oracle Managed .net core",
        imageUrl: "https://cdn.vendor.example/icons/connector-oracle-logo-128x128.png"));

    // Feature 24 with alias "oracle".
    _AddSafe(new LicenseModule(
        code: "ProviderOracleLegacy",
        cryptoLicensingFeature: 24,
        type: "PROV",
        alias: "oracle",
        opDataLabelResource: 31577,
        name: "Oracle Legacy",
        imageUrl: "https://cdn.vendor.example/icons/connector-oracle-logo-128x128.png"));

    // Feature 25, sharing alias and label with the entry at 306 above.
    _AddSafe(new LicenseModule(
        code: "ProviderOracleManaged",
        cryptoLicensingFeature: 25,
        type: "PROV",
        alias: "oraclemanaged",
        opDataLabelResource: 31578,
        name: "Oracle Managed .net framework",
        imageUrl: "https://cdn.vendor.example/icons/connector-oracle-logo-128x128.png"));

    // Feature 26 with alias "os".
    _AddSafe(new LicenseModule(
        code: "ProviderOs",
        cryptoLicensingFeature: 26,
        type: "PROV",
        alias: "os",
        opDataLabelResource: 31579,
        name: "Operating System",
        imageUrl: "https://cdn.vendor.example/icons/connector-os-logo-128x128.png"));

    // Feature 262 with label 62765.
    _AddSafe(new LicenseModule(
        code: "ProviderOssus",
        cryptoLicensingFeature: 262,
        type: "PROV",
        alias: "ossus",
        opDataLabelResource: 62765,
        name: "Ossus",
        imageUrl: "https://cdn.vendor.example/icons/connector-ossus-logo-128x128.png"));

    // Feature 283 with alias "outlook".
    _AddSafe(new LicenseModule(
        code: "ProviderOutlook",
        cryptoLicensingFeature: 283,
        type: "PROV",
        alias: "outlook",
        opDataLabelResource: 63765,
        name: "Outlook",
        imageUrl: "https://cdn.vendor.example/icons/connector-microsoft-outlook-logo-128x128.png"));

    // Feature 59 with alias "overheidio".
    _AddSafe(new LicenseModule(
        code: "ProviderOverheidIo",
        cryptoLicensingFeature: 59,
        type: "PROV",
        alias: "overheidio",
        opDataLabelResource: 31595,
        name: "Overheid IO",
        imageUrl: "https://cdn.vendor.example/icons/connector-overheid-io-logo-128x128.png"));

    // Feature 56 with label 31592.
    _AddSafe(new LicenseModule(
        code: "ProviderPayPal",
        cryptoLicensingFeature: 56,
        type: "PROV",
        alias: "paypal",
        opDataLabelResource: 31592,
        name: "PayPal",
        imageUrl: "https://cdn.vendor.example/icons/connector-paypal-logo-128x128.png"));

    // Feature 66 with label 31613.
    _AddSafe(new LicenseModule(
        code: "ProviderPinterest",
        cryptoLicensingFeature: 66,
        type: "PROV",
        alias: "pinterest",
        opDataLabelResource: 31613,
        name: "Pinterest",
        imageUrl: "https://cdn.vendor.example/icons/connector-pinterest-logo-128x128.png"));

    // Feature 295 with label 65205.
    _AddSafe(new LicenseModule(
        code: "ProviderPipeDrive",
        cryptoLicensingFeature: 295,
        type: "PROV",
        alias: "pipedrive",
        opDataLabelResource: 65205,
        name: "Pipedrive",
        imageUrl: "https://cdn.vendor.example/icons/connector-pipedrive-logo-128x128.png"));

    // Feature 128 with label 36977.
    _AddSafe(new LicenseModule(
        code: "ProviderPodio",
        cryptoLicensingFeature: 128,
        type: "PROV",
        alias: "podio",
        opDataLabelResource: 36977,
        name: "Podio",
        imageUrl: "https://cdn.vendor.example/icons/connector-podio-logo-128x128.png"));

    // Feature 27 with alias "postgresql".
    _AddSafe(new LicenseModule(
        code: "ProviderPostgreSql",
        cryptoLicensingFeature: 27,
        type: "PROV",
        alias: "postgresql",
        opDataLabelResource: 31580,
        name: "PostgreSQL",
        imageUrl: "https://cdn.vendor.example/icons/connector-postgresql-logo-128x128.png"));

    // Feature 340 with label 84282.
    _AddSafe(new LicenseModule(
        code: "ProviderPostman",
        cryptoLicensingFeature: 340,
        type: "PROV",
        alias: "postman",
        opDataLabelResource: 84282,
        name: "Postman",
        imageUrl: "https://cdn.vendor.example/icons/connector-postman-logo-128x128.png"));

    // Feature 207 with label 48772.
    _AddSafe(new LicenseModule(
        code: "ProviderProActive",
        cryptoLicensingFeature: 207,
        type: "PROV",
        alias: "proactive",
        opDataLabelResource: 48772,
        name: "ProActive",
        imageUrl: "https://cdn.vendor.example/icons/connector-proactive-logo-128x128.png"));

    // Feature 119 with alias "rdwnl".
    _AddSafe(new LicenseModule(
        code: "ProviderRdwNl",
        cryptoLicensingFeature: 119,
        type: "PROV",
        alias: "rdwnl",
        opDataLabelResource: 31650,
        name: "RDW.NL",
        imageUrl: "https://cdn.vendor.example/icons/connector-rdwnl-logo-128x128.png"));

    // Feature 58 with label 31594.
    _AddSafe(new LicenseModule(
        code: "ProviderReeleezee",
        cryptoLicensingFeature: 58,
        type: "PROV",
        alias: "reeleezee",
        opDataLabelResource: 31594,
        name: "Reeleezee",
        imageUrl: "https://cdn.vendor.example/icons/connector-reeleezee-logo-128x128.png"));

    // Feature 130 with alias "rwsnl".
    _AddSafe(new LicenseModule(
        code: "ProviderRijkswaterstaatNl",
        cryptoLicensingFeature: 130,
        type: "PROV",
        alias: "rwsnl",
        opDataLabelResource: 36979,
        name: "Rijkswaterstaat",
        imageUrl: "https://cdn.vendor.example/icons/connector-rwsnl-logo-128x128.png"));

    // Feature 297 with label 65225.
    _AddSafe(new LicenseModule(
        code: "ProviderRobaws",
        cryptoLicensingFeature: 297,
        type: "PROV",
        alias: "robaws",
        opDataLabelResource: 65225,
        name: "Robaws",
        imageUrl: "https://cdn.vendor.example/icons/connector-robaws-logo-128x128.png"));

    // Feature 285. The name is longer text than the code and is stored as display text.
    _AddSafe(new LicenseModule(
        code: "ProviderRoller",
        cryptoLicensingFeature: 285,
        type: "PROV",
        alias: "roller",
        opDataLabelResource: 64366,
        name: "Roller attractions, entertainment and leasure venues",
        imageUrl: "https://cdn.vendor.example/icons/connector-roller-logo-128x128.png"));

    // Feature 88 with alias "rss".
    _AddSafe(new LicenseModule(
        code: "ProviderRss",
        cryptoLicensingFeature: 88,
        type: "PROV",
        alias: "rss",
        opDataLabelResource: 31627,
        name: "RSS",
        imageUrl: "https://cdn.vendor.example/icons/connector-rss-logo-128x128.png"));

    // Feature 57 with label 31593.
    _AddSafe(new LicenseModule(
        code: "ProviderSalesforce",
        cryptoLicensingFeature: 57,
        type: "PROV",
        alias: "salesforce",
        opDataLabelResource: 31593,
        name: "Salesforce",
        imageUrl: "https://cdn.vendor.example/icons/connector-salesforce-logo-128x128.png"));

    // Feature 205 with alias "sftp", one above the ftp entry's 204.
    _AddSafe(new LicenseModule(
        code: "ProviderSftp",
        cryptoLicensingFeature: 205,
        type: "PROV",
        alias: "sftp",
        opDataLabelResource: 47111,
        name: "SFTP",
        imageUrl: "https://cdn.vendor.example/icons/connector-sftp-logo-128x128.png"));

    // Feature 341. The alias "SIE" is upper case, unlike the other aliases; it is not a dictionary
    // key, so case does not matter for lookups here.
    _AddSafe(new LicenseModule(
        code: "ProviderSie",
        cryptoLicensingFeature: 341,
        type: "PROV",
        alias: "SIE",
        opDataLabelResource: 84321,
        name: "SIE",
        imageUrl: "https://cdn.vendor.example/icons/connector-sie-logo-128x128.png"));

    // Feature 54 with label 31591.
    _AddSafe(new LicenseModule(
        code: "ProviderSilverEssence",
        cryptoLicensingFeature: 54,
        type: "PROV",
        alias: "silveressence",
        opDataLabelResource: 31591,
        name: "Silver Essence",
        imageUrl: "https://cdn.vendor.example/icons/connector-silveressence-logo-128x128.png"));

    // Feature 249 with alias "simpli".
    _AddSafe(new LicenseModule(
        code: "ProviderSimplicate",
        cryptoLicensingFeature: 249,
        type: "PROV",
        alias: "simpli",
        opDataLabelResource: 62669,
        name: "Simplicate",
        imageUrl: "https://cdn.vendor.example/icons/connector-simplicate-logo-128x128.png"));

    // Null feature. A product entry has the same name with a different code.
    _AddSafe(new LicenseModule(
        code: "ProviderStatuspage",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "statuspage",
        opDataLabelResource: 94683,
        name: "Draritix Statuspage",
        imageUrl: "https://cdn.vendor.example/icons/connector-statuspage-logo-128x128.png"));

    // Null feature with alias "wpt".
    _AddSafe(new LicenseModule(
        code: "ProviderWaypoint",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "wpt",
        opDataLabelResource: 94684,
        name: "Draritix Waypoint",
        imageUrl: "https://cdn.vendor.example/icons/connector-waypoint-logo-128x128.png"));

    // Null feature with label 94685.
    _AddSafe(new LicenseModule(
        code: "ProviderSmartsheet",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "smartsheet",
        opDataLabelResource: 94685,
        name: "Smartsheet",
        imageUrl: "https://cdn.vendor.example/icons/connector-smartsheet-logo-128x128.png"));

    // Null feature with label 94686.
    _AddSafe(new LicenseModule(
        code: "ProviderWebflow",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "webflow",
        opDataLabelResource: 94686,
        name: "Webflow",
        imageUrl: "https://cdn.vendor.example/icons/connector-webflow-logo-128x128.png"));

    // Feature 103 with label 31641.
    _AddSafe(new LicenseModule(
        code: "ProviderSlack",
        cryptoLicensingFeature: 103,
        type: "PROV",
        alias: "slack",
        opDataLabelResource: 31641,
        name: "Slack",
        imageUrl: "https://cdn.vendor.example/icons/connector-slack-logo-128x128.png"));

    // Feature 197 with label 44522.
    _AddSafe(new LicenseModule(
        code: "ProviderSnelStart",
        cryptoLicensingFeature: 197,
        type: "PROV",
        alias: "snelstart",
        opDataLabelResource: 44522,
        name: "Snelstart",
        imageUrl: "https://cdn.vendor.example/icons/connector-snelstart-logo-128x128.png"));

    // Feature 259 with alias "sqlite".
    _AddSafe(new LicenseModule(
        code: "ProviderSqlite",
        cryptoLicensingFeature: 259,
        type: "PROV",
        alias: "sqlite",
        opDataLabelResource: 62710,
        name: "SQLite",
        imageUrl: "https://cdn.vendor.example/icons/connector-sqlite-logo-128x128.png"));

    // Feature 28 with alias "sqlserver".
    _AddSafe(new LicenseModule(
        code: "ProviderSqlServer",
        cryptoLicensingFeature: 28,
        type: "PROV",
        alias: "sqlserver",
        opDataLabelResource: 31581,
        name: "SQL Server",
        imageUrl: "https://cdn.vendor.example/icons/connector-sql-server-logo-128x128.png"));

    // Feature 93 with label 31632.
    _AddSafe(new LicenseModule(
        code: "ProviderStackExchange",
        cryptoLicensingFeature: 93,
        type: "PROV",
        alias: "stackexchange",
        opDataLabelResource: 31632,
        name: "StackExchange",
        imageUrl: "https://cdn.vendor.example/icons/connector-stackexchange-logo-128x128.png"));

    // Null feature with label 94283.
    _AddSafe(new LicenseModule(
        code: "ProviderStripo",
        cryptoLicensingFeature: null,
        type: "PROV",
        alias: "stripo",
        opDataLabelResource: 94283,
        name: "Stripo",
        imageUrl: "https://cdn.vendor.example/icons/connector-stripo-logo-128x128.png"));

    // Feature 142 with alias "swiftmt940rabo".
    _AddSafe(new LicenseModule(
        code: "ProviderSwiftMt940Rabo",
        cryptoLicensingFeature: 142,
        type: "PROV",
        alias: "swiftmt940rabo",
        opDataLabelResource: 39311,
        name: "SWIFT MT940 Rabo",
        imageUrl: "https://cdn.vendor.example/icons/connector-swift-mt940-logo-128x128.png"));

    // Feature 129 with alias "teamleader".
    _AddSafe(new LicenseModule(
        code: "ProviderTeamleaderFocus",
        cryptoLicensingFeature: 129,
        type: "PROV",
        alias: "teamleader",
        opDataLabelResource: 36978,
        name: "Teamleader Focus",
        imageUrl: "https://cdn.vendor.example/icons/connector-teamleader-logo-128x128.png"));

    // Feature 331, also used by the VARIOUS connection entry near the top. A conversion of either
    // code returns 331.
    _AddSafe(new LicenseModule(
        code: "ProviderTeamleaderOrbitRegularApi",
        cryptoLicensingFeature: 331,
        type: "PROV",
        alias: "orbit",
        opDataLabelResource: 79191,
        name: "Teamleader Orbit",
        imageUrl: "https://cdn.vendor.example/icons/connector-teamleader-orbit-logo-128x128.png"));

    // Feature 332 with alias "orbitrpt". It shares its image with the entry above.
    _AddSafe(new LicenseModule(
        code: "ProviderTeamleaderOrbitReportingApi",
        cryptoLicensingFeature: 332,
        type: "PROV",
        alias: "orbitrpt",
        opDataLabelResource: 79342,
        name: "Teamleader Orbit Reporting",
        imageUrl: "https://cdn.vendor.example/icons/connector-teamleader-orbit-logo-128x128.png"));

    // Feature 29 with label 31582.
    _AddSafe(new LicenseModule(
        code: "ProviderTeamViewer",
        cryptoLicensingFeature: 29,
        type: "PROV",
        alias: "teamviewer",
        opDataLabelResource: 31582,
        name: "TeamViewer",
        imageUrl: "https://cdn.vendor.example/icons/connector-teamviewer-logo-128x128.png"));

    // Feature 30 with label 31583.
    _AddSafe(new LicenseModule(
        code: "ProviderTeradata",
        cryptoLicensingFeature: 30,
        type: "PROV",
        alias: "teradata",
        opDataLabelResource: 31583,
        name: "Teradata",
        imageUrl: "https://cdn.vendor.example/icons/connector-teradata-logo-128x128.png"));

    // Feature 265 with label 62787.
    _AddSafe(new LicenseModule(
        code: "ProviderTimeChimp",
        cryptoLicensingFeature: 265,
        type: "PROV",
        alias: "timechimp",
        opDataLabelResource: 62787,
        name: "TimeChimp",
        imageUrl: "https://cdn.vendor.example/icons/connector-timechimp-logo-128x128.png"));

    // Feature 324 with label 75508.
    _AddSafe(new LicenseModule(
        code: "ProviderTixly",
        cryptoLicensingFeature: 324,
        type: "PROV",
        alias: "tixly",
        opDataLabelResource: 75508,
        name: "Tixly CRM",
        imageUrl: "https://cdn.vendor.example/icons/connector-tixly-logo-128x128.png"));

    // Feature 116 with label 31647.
    _AddSafe(new LicenseModule(
        code: "ProviderTransus",
        cryptoLicensingFeature: 116,
        type: "PROV",
        alias: "transus",
        opDataLabelResource: 31647,
        name: "Transus",
        imageUrl: "https://cdn.vendor.example/icons/connector-transus-logo-128x128.png"));

    // The one entry that passes the instance argument, here "tkv2". Every other entry leaves it to
    // the constructor's default.
    _AddSafe(new LicenseModule(
        code: "ProviderTweedeKamerNl",
        cryptoLicensingFeature: 310,
        type: "PROV",
        alias: "tknl",
        opDataLabelResource: 73827,
        name: "Tweede Kamer (NL)",
        imageUrl: "https://cdn.vendor.example/icons/connector-tweede-kamer-logo-128x128.png",
        instance: "tkv2"));

    // Feature 31 with alias "twinfield".
    _AddSafe(new LicenseModule(
        code: "ProviderTwinField",
        cryptoLicensingFeature: 31,
        type: "PROV",
        alias: "twinfield",
        opDataLabelResource: 31584,
        name: "Twinfield",
        imageUrl: "https://cdn.vendor.example/icons/connector-twinfield-logo-128x128.png"));

    // Feature 61 with label 31596.
    _AddSafe(new LicenseModule(
        code: "ProviderTwitter",
        cryptoLicensingFeature: 61,
        type: "PROV",
        alias: "twitter",
        opDataLabelResource: 31596,
        name: "Twitter",
        imageUrl: "https://cdn.vendor.example/icons/connector-twitter-logo-128x128.png"));

    // Feature 100 with alias "ubl20".
    _AddSafe(new LicenseModule(
        code: "ProviderUbl20",
        cryptoLicensingFeature: 100,
        type: "PROV",
        alias: "ubl20",
        opDataLabelResource: 31639,
        name: "UBL 2.0",
        imageUrl: "https://cdn.vendor.example/icons/connector-ubl20-logo-128x128.png"));

    // Feature 143 with alias "ubl21".
    _AddSafe(new LicenseModule(
        code: "ProviderUbl21",
        cryptoLicensingFeature: 143,
        type: "PROV",
        alias: "ubl21",
        opDataLabelResource: 39312,
        name: "UBL 2.1",
        imageUrl: "https://cdn.vendor.example/icons/connector-ubl21-logo-128x128.png"));

    // Feature 351 with alias "usql-tds". The three related entries use 351 to 353.
    _AddSafe(new LicenseModule(
        code: "ProviderUniversalSqlMsTds",
        cryptoLicensingFeature: 351,
        type: "PROV",
        alias: "usql-tds",
        opDataLabelResource: 85380,
        name: "UniversalSQL-client using MS-TDS (future)",
        imageUrl: "https://cdn.vendor.example/icons/connector-universalsql-server-mstds-logo-128x128.png"));

    // Feature 353 with alias "usql-mys".
    _AddSafe(new LicenseModule(
        code: "ProviderUniversalSqlMySql",
        cryptoLicensingFeature: 353,
        type: "PROV",
        alias: "usql-mys",
        opDataLabelResource: 85382,
        name: "UniversalSQL-client using MySQL (future)",
        imageUrl: "https://cdn.vendor.example/icons/connector-universalsql-server-mysql-logo-128x128.png"));

    // Feature 352 with alias "usql-pg".
    _AddSafe(new LicenseModule(
        code: "ProviderUniversalSqlPostgreSql",
        cryptoLicensingFeature: 352,
        type: "PROV",
        alias: "usql-pg",
        opDataLabelResource: 85381,
        name: "UniversalSQL-client using PostgreSQL (future)",
        imageUrl: "https://cdn.vendor.example/icons/connector-universalsql-server-postgresql-logo-128x128.png"));

    // Feature 206 with alias "vies".
    _AddSafe(new LicenseModule(
        code: "ProviderVies",
        cryptoLicensingFeature: 206,
        type: "PROV",
        alias: "vies",
        opDataLabelResource: 48403,
        name: "VIES",
        imageUrl: "https://cdn.vendor.example/icons/connector-vies-logo-128x128.png"));

    // Feature 144 with label 39313.
    _AddSafe(new LicenseModule(
        code: "ProviderVirusTotal",
        cryptoLicensingFeature: 144,
        type: "PROV",
        alias: "virustotal",
        opDataLabelResource: 39313,
        name: "VirusTotal",
        imageUrl: "https://cdn.vendor.example/icons/connector-virus-total-logo-128x128.png"));

    // Feature 264 with alias "accountview".
    _AddSafe(new LicenseModule(
        code: "ProviderVismaAccountView",
        cryptoLicensingFeature: 264,
        type: "PROV",
        alias: "accountview",
        opDataLabelResource: 62785,
        name: "Visma AccountView",
        imageUrl: "https://cdn.vendor.example/icons/connector-visma-accountview-logo-128x128.png"));

    // Feature 287 with alias "accountviewnet".
    _AddSafe(new LicenseModule(
        code: "ProviderVismaAccountViewNet",
        cryptoLicensingFeature: 287,
        type: "PROV",
        alias: "accountviewnet",
        opDataLabelResource: 64646,
        name: "Visma AccountView.net",
        imageUrl: "https://cdn.vendor.example/icons/connector-accountviewnet-logo-128x128.png"));

    // Feature 247 with alias "vismaeac".
    _AddSafe(new LicenseModule(
        code: "ProviderVismaEAccounting",
        cryptoLicensingFeature: 247,
        type: "PROV",
        alias: "vismaeac",
        opDataLabelResource: 62667,
        name: "Visma eAccounting",
        imageUrl: "https://cdn.vendor.example/icons/connector-visma-eaccounting-logo-128x128.png"));

    // Feature 138. It shares its image with the business entry at 305.
    _AddSafe(new LicenseModule(
        code: "ProviderVismaNet",
        cryptoLicensingFeature: 138,
        type: "PROV",
        alias: "vismanet",
        opDataLabelResource: 36988,
        name: "Visma Net Financials",
        imageUrl: "https://cdn.vendor.example/icons/connector-visma-net-logo-128x128.png"));

    // Feature 137 with alias "severa".
    _AddSafe(new LicenseModule(
        code: "ProviderVismaSevera",
        cryptoLicensingFeature: 137,
        type: "PROV",
        alias: "severa",
        opDataLabelResource: 36986,
        name: "Visma Severa",
        imageUrl: "https://cdn.vendor.example/icons/connector-visma-severa-project-management-logo-128x128.png"));

    // Feature 118 with alias "wikipedia".
    _AddSafe(new LicenseModule(
        code: "ProviderWikipedia",
        cryptoLicensingFeature: 118,
        type: "PROV",
        alias: "wikipedia",
        opDataLabelResource: 31649,
        name: "Wikipedia",
        imageUrl: "https://cdn.vendor.example/icons/connector-wikipedia-logo-128x128.png"));

    // Feature 84 with alias "wmi".
    _AddSafe(new LicenseModule(
        code: "ProviderWmi",
        cryptoLicensingFeature: 84,
        type: "PROV",
        alias: "wmi",
        opDataLabelResource: 31623,
        name: "WMI",
        imageUrl: "https://cdn.vendor.example/icons/connector-wmi-logo-128x128.png"));

    // Feature 199, the lowest of the EDI-style run 199 to 202.
    _AddSafe(new LicenseModule(
        code: "ProviderX12",
        cryptoLicensingFeature: 199,
        type: "PROV",
        alias: "x12",
        opDataLabelResource: 61850,
        name: "X12",
        imageUrl: "https://cdn.vendor.example/icons/connector-x12-logo-128x128.png"));

    // Feature 21 with alias "xml".
    _AddSafe(new LicenseModule(
        code: "ProviderXml",
        cryptoLicensingFeature: 21,
        type: "PROV",
        alias: "xml",
        opDataLabelResource: 31574,
        name: "XML",
        imageUrl: "https://cdn.vendor.example/icons/connector-xml-logo-128x128.png"));

    // Feature 104 with alias "xaa". The three audit-file entries use 51, 104 and 105.
    _AddSafe(new LicenseModule(
        code: "ProviderXmlAuditfileCashRegisters",
        cryptoLicensingFeature: 104,
        type: "PROV",
        alias: "xaa",
        opDataLabelResource: 31642,
        name: "XML Audit File Cash Registers",
        imageUrl: "https://cdn.vendor.example/icons/connector-xaa-logo-128x128.png"));

    // Feature 51 with alias "xaf".
    _AddSafe(new LicenseModule(
        code: "ProviderXmlAuditfileFinancial",
        cryptoLicensingFeature: 51,
        type: "PROV",
        alias: "xaf",
        opDataLabelResource: 31588,
        name: "XML Audit File Financial",
        imageUrl: "https://cdn.vendor.example/icons/connector-xaf-logo-128x128.png"));

    // Feature 105 with alias "xas".
    _AddSafe(new LicenseModule(
        code: "ProviderXmlAuditfileSalary",
        cryptoLicensingFeature: 105,
        type: "PROV",
        alias: "xas",
        opDataLabelResource: 31643,
        name: "XML Audit File Salary",
        imageUrl: "https://cdn.vendor.example/icons/connector-xas-logo-128x128.png"));

    // Feature 308 with label 73227.
    _AddSafe(new LicenseModule(
        code: "ProviderYouTrack",
        cryptoLicensingFeature: 308,
        type: "PROV",
        alias: "youtrack",
        opDataLabelResource: 73227,
        name: "YouTrack",
        imageUrl: "https://cdn.vendor.example/icons/connector-you-track-logo-128x128.png"));

    // Feature 86 with alias "yuki".
    _AddSafe(new LicenseModule(
        code: "ProviderYuki",
        cryptoLicensingFeature: 86,
        type: "PROV",
        alias: "yuki",
        opDataLabelResource: 31625,
        name: "Yuki",
        imageUrl: "https://cdn.vendor.example/icons/connector-yuki-logo-128x128.png"));

    // Feature 91 with label 31630.
    _AddSafe(new LicenseModule(
        code: "ProviderZendesk",
        cryptoLicensingFeature: 91,
        type: "PROV",
        alias: "zendesk",
        opDataLabelResource: 31630,
        name: "Zendesk",
        imageUrl: "https://cdn.vendor.example/icons/connector-zendesk-logo-128x128.png"));

    // Feature 301, the last PROV entry, with label 66807.
    _AddSafe(new LicenseModule(
        code: "ProviderZoom",
        cryptoLicensingFeature: 301,
        type: "PROV",
        alias: "zoom",
        opDataLabelResource: 66807,
        name: "Zoom",
        imageUrl: "https://cdn.vendor.example/icons/connector-zoom-logo-128x128.png"));

    // First Udf entry. Type PROD-IC is shared with the spreadsheet product, while category UDF
    // groups these separately. generalFeatureRes is null, so there is no localized token.
    _AddSafe(new LicenseModule(
        code: "UdfCyteMex",
        cryptoLicensingFeature: 246,
        type: "PROD-IC",
        alias: "udfcytemex",
        opDataLabelResource: 61905,
        name: "Excel Functions Company.info",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Company.info",
        generalFeatureRes: null));

    // Feature 226 with label 53745.
    _AddSafe(new LicenseModule(
        code: "UdfEcbExchangeRates",
        cryptoLicensingFeature: 226,
        type: "PROD-IC",
        alias: "udfecbexchangerates",
        opDataLabelResource: 53745,
        name: "Excel Functions ECB Exchange Rates",
        imageUrl: "",
        category: "UDF",
        generalFeature: "ECB Exchange Rates",
        generalFeatureRes: null));

    // The Udf entries for one accounting source use features 159 to 168 and 180. Their
    // generalFeatureRes mixes a literal prefix with a token.
    _AddSafe(new LicenseModule(
        code: "UdfEolAccountPayables",
        cryptoLicensingFeature: 164,
        type: "PROD-IC",
        alias: "udfeolaccountpayables",
        opDataLabelResource: 40273,
        name: "Excel Functions Exact Online Account Payables",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Account Payables",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_account_payables}"));

    // Feature 163 with label 40272.
    _AddSafe(new LicenseModule(
        code: "UdfEolAccountReceivables",
        cryptoLicensingFeature: 163,
        type: "PROD-IC",
        alias: "udfeolaccountreceivables",
        opDataLabelResource: 40272,
        name: "Excel Functions Exact Online Account Receivables",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Account Receivables",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_account_receivables}"));

    // Feature 161 with label 40270.
    _AddSafe(new LicenseModule(
        code: "UdfEolAssets",
        cryptoLicensingFeature: 161,
        type: "PROD-IC",
        alias: "udfeolassets",
        opDataLabelResource: 40270,
        name: "Excel Functions Exact Online Assets",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Assets",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_assets}"));

    // Feature 160 with label 40269.
    _AddSafe(new LicenseModule(
        code: "UdfEolGeneralLedger",
        cryptoLicensingFeature: 160,
        type: "PROD-IC",
        alias: "udfeolgeneralledger",
        opDataLabelResource: 40269,
        name: "Excel Functions Exact Online General Ledger",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - General Ledger",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_general_ledger}"));

    // Feature 165 with label 40274.
    _AddSafe(new LicenseModule(
        code: "UdfEolItems",
        cryptoLicensingFeature: 165,
        type: "PROD-IC",
        alias: "udfeolitems",
        opDataLabelResource: 40274,
        name: "Excel Functions Exact Online Items",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Items",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_items}"));

    // Feature 180, outside the 159 to 168 run, with label 41387.
    _AddSafe(new LicenseModule(
        code: "UdfEolManufacturing",
        cryptoLicensingFeature: 180,
        type: "PROD-IC",
        alias: "udfeolmanufacturing",
        opDataLabelResource: 41387,
        name: "Excel Functions Exact Online Manufacturing",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Manufacturing",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_manufacturing}"));

    // Feature 168 with label 40277.
    _AddSafe(new LicenseModule(
        code: "UdfEolProjects",
        cryptoLicensingFeature: 168,
        type: "PROD-IC",
        alias: "udfeolprojects",
        opDataLabelResource: 40277,
        name: "Excel Functions Exact Online Projects",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Projects",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_projects}"));

    // Feature 162. The token names payroll while the code says salaries; match on code.
    _AddSafe(new LicenseModule(
        code: "UdfEolSalaries",
        cryptoLicensingFeature: 162,
        type: "PROD-IC",
        alias: "udfeolsalaries",
        opDataLabelResource: 40271,
        name: "Excel Functions Exact Online Salaries",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Payroll",
        generalFeatureRes: "Exact Online - {res:fenladex_eol_payroll}"));

    // Feature 159, the lowest of this run. Its token drops the eol_ prefix used by most siblings.
    _AddSafe(new LicenseModule(
        code: "UdfEolStandard",
        cryptoLicensingFeature: 159,
        type: "PROD-IC",
        alias: "udfeolstandard",
        opDataLabelResource: 40268,
        name: "Excel Functions Exact Online Standard",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Standard",
        generalFeatureRes: "Exact Online - {res:fenladex_standard}"));

    // Feature 166. Its token also has no eol_ prefix.
    _AddSafe(new LicenseModule(
        code: "UdfEolTrade",
        cryptoLicensingFeature: 166,
        type: "PROD-IC",
        alias: "udfeoltrade",
        opDataLabelResource: 40275,
        name: "Excel Functions Exact Online Trade",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Trade",
        generalFeatureRes: "Exact Online - {res:fenladex_trade}"));

    // Feature 167 with label 40276.
    _AddSafe(new LicenseModule(
        code: "UdfEolUpload",
        cryptoLicensingFeature: 167,
        type: "PROD-IC",
        alias: "udfeolupload",
        opDataLabelResource: 40276,
        name: "Excel Functions Exact Online Upload",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Exact Online - Upload",
        generalFeatureRes: "Exact Online - {res:fenladex_upload}"));

    // Category, generalFeature and generalFeatureRes are null, so this Udf entry is outside the
    // UDF category grouping.
    _AddSafe(new LicenseModule(
        code: "UdfFacebook",
        cryptoLicensingFeature: 261,
        type: "PROD-IC",
        alias: "udffacebook",
        opDataLabelResource: 62726,
        name: "Excel Functions Facebook",
        imageUrl: "",
        category: null,
        generalFeature: null,
        generalFeatureRes: null));

    // Feature 219 with label 53738.
    _AddSafe(new LicenseModule(
        code: "UdfFreshdesk",
        cryptoLicensingFeature: 219,
        type: "PROD-IC",
        alias: "udffreshdesk",
        opDataLabelResource: 53738,
        name: "Excel Functions Freshdesk",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Freshdesk",
        generalFeatureRes: null));

    // Feature 227 with alias "udfjira".
    _AddSafe(new LicenseModule(
        code: "UdfJiraCloud",
        cryptoLicensingFeature: 227,
        type: "PROD-IC",
        alias: "udfjira",
        opDataLabelResource: 53746,
        name: "Excel Functions JIRA",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Jira Cloud",
        generalFeatureRes: null));

    // Feature 217 with label 53736.
    _AddSafe(new LicenseModule(
        code: "UdfKadaster",
        cryptoLicensingFeature: 217,
        type: "PROD-IC",
        alias: "udfkadaster",
        opDataLabelResource: 53736,
        name: "Excel Functions Kadaster",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Kadaster",
        generalFeatureRes: null));

    // Feature 221 with alias "udfloketnl".
    _AddSafe(new LicenseModule(
        code: "UdfLoketNlSoap",
        cryptoLicensingFeature: 221,
        type: "PROD-IC",
        alias: "udfloketnl",
        opDataLabelResource: 53740,
        name: "Excel Functions Loket.nl",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Loket.nl (SOAP)",
        generalFeatureRes: null));

    // Feature 154. Unlike most Udf entries it has a localized token in generalFeatureRes.
    _AddSafe(new LicenseModule(
        code: "UdfModel",
        cryptoLicensingFeature: 154,
        type: "PROD-IC",
        alias: "udfmodel",
        opDataLabelResource: 40263,
        name: "Excel Functions Draritix Control Model",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Model",
        generalFeatureRes: "{res:fenladex_model}"));

    // Feature 157 with label 40266.
    _AddSafe(new LicenseModule(
        code: "UdfNmbrs",
        cryptoLicensingFeature: 157,
        type: "PROD-IC",
        alias: "udfnmbrs",
        opDataLabelResource: 40266,
        name: "Excel Functions Nmbrs",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Nmbrs",
        generalFeatureRes: null));

    // Null category and general-feature fields, the same as the Facebook Udf entry. Feature 260.
    _AddSafe(new LicenseModule(
        code: "UdfOctopus",
        cryptoLicensingFeature: 260,
        type: "PROD-IC",
        alias: "udfoctopus",
        opDataLabelResource: 62725,
        name: "Excel Functions Octopus",
        imageUrl: "",
        category: null,
        generalFeature: null,
        generalFeatureRes: null));

    // Feature 329, the same number as an earlier PROV entry; both codes convert to 329.
    _AddSafe(new LicenseModule(
        code: "UdfOdoo",
        cryptoLicensingFeature: 329,
        type: "PROD-IC",
        alias: "udfodoo",
        opDataLabelResource: 77450,
        name: "Excel Functions Odoo",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Odoo",
        generalFeatureRes: null));

    // Feature 223 with label 53742.
    _AddSafe(new LicenseModule(
        code: "UdfOpenExchangeRates",
        cryptoLicensingFeature: 223,
        type: "PROD-IC",
        alias: "udfopenexchangerates",
        opDataLabelResource: 53742,
        name: "Excel Functions Open Exchange Rates",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Open Exchange Rates",
        generalFeatureRes: null));

    // Feature 155 with label 40264.
    _AddSafe(new LicenseModule(
        code: "UdfProducer",
        cryptoLicensingFeature: 155,
        type: "PROD-IC",
        alias: "udfproducer",
        opDataLabelResource: 40264,
        name: "Excel Functions Draritix Producer",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Draritix Producer",
        generalFeatureRes: null));

    // Feature 222 with label 53741.
    _AddSafe(new LicenseModule(
        code: "UdfRdwNl",
        cryptoLicensingFeature: 222,
        type: "PROD-IC",
        alias: "udfrdwnl",
        opDataLabelResource: 53741,
        name: "Excel Functions Rdw.nl",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Rdw.nl",
        generalFeatureRes: null));

    // Feature 218 with label 53737.
    _AddSafe(new LicenseModule(
        code: "UdfSalesforce",
        cryptoLicensingFeature: 218,
        type: "PROD-IC",
        alias: "udfsalesforce",
        opDataLabelResource: 53737,
        name: "Excel Functions Salesforce",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Salesforce",
        generalFeatureRes: null));

    // Feature 158 with alias "udfsql".
    _AddSafe(new LicenseModule(
        code: "UdfSql",
        cryptoLicensingFeature: 158,
        type: "PROD-IC",
        alias: "udfsql",
        opDataLabelResource: 40267,
        name: "Excel Functions Draritix UniversalSQL",
        imageUrl: "",
        category: "UDF",
        generalFeature: "SQL",
        generalFeatureRes: null));

    // Feature 152, the lowest Udf number. It reuses the token key of the standard Udf entry above.
    _AddSafe(new LicenseModule(
        code: "UdfStandard",
        cryptoLicensingFeature: 152,
        type: "PROD-IC",
        alias: "udfstandard",
        opDataLabelResource: 40261,
        name: "Excel Functions Draritix Repository and General",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Standard",
        generalFeatureRes: "{res:fenladex_standard}"));

    // Feature 153 with a localized synchronisation token.
    _AddSafe(new LicenseModule(
        code: "UdfSync",
        cryptoLicensingFeature: 153,
        type: "PROD-IC",
        alias: "udfsync",
        opDataLabelResource: 40262,
        name: "Excel Functions Synchronisation",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Synchronisation",
        generalFeatureRes: "{res:fenladex_synchronisation}"));

    // Feature 224 with label 53743.
    _AddSafe(new LicenseModule(
        code: "UdfTeamleader",
        cryptoLicensingFeature: 224,
        type: "PROD-IC",
        alias: "udfteamleader",
        opDataLabelResource: 53743,
        name: "Excel Functions Teamleader Focus",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Teamleader Focus",
        generalFeatureRes: null));

    // Feature 156 with label 40265.
    _AddSafe(new LicenseModule(
        code: "UdfVision",
        cryptoLicensingFeature: 156,
        type: "PROD-IC",
        alias: "udfvision",
        opDataLabelResource: 40265,
        name: "Excel Functions Draritix Vision",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Draritix Estate/Vision",
        generalFeatureRes: null));

    // Feature 234 with label 62727.
    _AddSafe(new LicenseModule(
        code: "UdfVismaNetFinancials",
        cryptoLicensingFeature: 234,
        type: "PROD-IC",
        alias: "udfvismanet",
        opDataLabelResource: 62727,
        name: "Excel Functions Visma NET",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Visma.NET Financials",
        generalFeatureRes: null));

    // Feature 225 with label 53744.
    _AddSafe(new LicenseModule(
        code: "UdfVismaSevera",
        cryptoLicensingFeature: 225,
        type: "PROD-IC",
        alias: "udfvismasevera",
        opDataLabelResource: 53744,
        name: "Excel Functions Visma Severa",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Visma Severa",
        generalFeatureRes: null));

    // Feature 220, the last Udf entry, with label 53739.
    _AddSafe(new LicenseModule(
        code: "UdfWikipedia",
        cryptoLicensingFeature: 220,
        type: "PROD-IC",
        alias: "udfwikipedia",
        opDataLabelResource: 53739,
        name: "Excel Functions Wikipedia",
        imageUrl: "",
        category: "UDF",
        generalFeature: "Wikipedia",
        generalFeatureRes: null));

    // First LANG entry. The alias is the two-letter ISO 639-1 code for the language in name. It
    // omits category and general-feature arguments.
    _AddSafe(new LicenseModule(
        code: "UiLanguageAr",
        cryptoLicensingFeature: 45,
        type: "LANG",
        alias: "ar",
        opDataLabelResource: 31608,
        name: "Arabic",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-arabic-128x128.png"));

    // Feature 319 with alias "cs". The newer languages use 312 to 319.
    _AddSafe(new LicenseModule(
        code: "UiLanguageCs",
        cryptoLicensingFeature: 319,
        type: "LANG",
        alias: "cs",
        opDataLabelResource: 74169,
        name: "Czech",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-czech-128x128.png"));

    // Feature 312, the lowest of the newer language numbers.
    _AddSafe(new LicenseModule(
        code: "UiLanguageDa",
        cryptoLicensingFeature: 312,
        type: "LANG",
        alias: "da",
        opDataLabelResource: 73990,
        name: "Danish",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-danish-128x128.png"));

    // Feature 37 with alias "de".
    _AddSafe(new LicenseModule(
        code: "UiLanguageDe",
        cryptoLicensingFeature: 37,
        type: "LANG",
        alias: "de",
        opDataLabelResource: 31600,
        name: "German",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-german-128x128.png"));

    // Feature 35, the lowest language number, with label 31599.
    _AddSafe(new LicenseModule(
        code: "UiLanguageEn",
        cryptoLicensingFeature: 35,
        type: "LANG",
        alias: "en",
        opDataLabelResource: 31599,
        name: "English",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-english-128x128.png"));

    // Feature 39 with alias "es".
    _AddSafe(new LicenseModule(
        code: "UiLanguageEs",
        cryptoLicensingFeature: 39,
        type: "LANG",
        alias: "es",
        opDataLabelResource: 31602,
        name: "Spanish",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-spanish-128x128.png"));

    // Feature 313 with alias "fi".
    _AddSafe(new LicenseModule(
        code: "UiLanguageFi",
        cryptoLicensingFeature: 313,
        type: "LANG",
        alias: "fi",
        opDataLabelResource: 73989,
        name: "Finnish",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-finnish-128x128.png"));

    // Feature 38 with alias "fr".
    _AddSafe(new LicenseModule(
        code: "UiLanguageFr",
        cryptoLicensingFeature: 38,
        type: "LANG",
        alias: "fr",
        opDataLabelResource: 31601,
        name: "French",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-french-128x128.png"));

    // Feature 41 with alias "hi".
    _AddSafe(new LicenseModule(
        code: "UiLanguageHi",
        cryptoLicensingFeature: 41,
        type: "LANG",
        alias: "hi",
        opDataLabelResource: 31604,
        name: "Hindi",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-hindi-128x128.png"));

    // Feature 44 with alias "it".
    _AddSafe(new LicenseModule(
        code: "UiLanguageIt",
        cryptoLicensingFeature: 44,
        type: "LANG",
        alias: "it",
        opDataLabelResource: 31607,
        name: "Italian",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-italian-128x128.png"));

    // Feature 316 with alias "ja".
    _AddSafe(new LicenseModule(
        code: "UiLanguageJa",
        cryptoLicensingFeature: 316,
        type: "LANG",
        alias: "ja",
        opDataLabelResource: 74127,
        name: "Japanese",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-japanese-128x128.png"));

    // Feature 318 with alias "ko".
    _AddSafe(new LicenseModule(
        code: "UiLanguageKo",
        cryptoLicensingFeature: 318,
        type: "LANG",
        alias: "ko",
        opDataLabelResource: 74168,
        name: "Korean",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-korean-128x128.png"));

    // Feature 315 with alias "nb".
    _AddSafe(new LicenseModule(
        code: "UiLanguageNb",
        cryptoLicensingFeature: 315,
        type: "LANG",
        alias: "nb",
        opDataLabelResource: 73987,
        name: "Norwegian Bokmal",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-norwegian-128x128.png"));

    // Feature 36 with alias "nl" and label 31598.
    _AddSafe(new LicenseModule(
        code: "UiLanguageNl",
        cryptoLicensingFeature: 36,
        type: "LANG",
        alias: "nl",
        opDataLabelResource: 31598,
        name: "Dutch",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-dutch-128x128.png"));

    // Feature 317 with alias "pl".
    _AddSafe(new LicenseModule(
        code: "UiLanguagePl",
        cryptoLicensingFeature: 317,
        type: "LANG",
        alias: "pl",
        opDataLabelResource: 74167,
        name: "Polish",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-polish-128x128.png"));

    // Feature 43 with alias "pt". The image path spelling is kept as stored.
    _AddSafe(new LicenseModule(
        code: "UiLanguagePt",
        cryptoLicensingFeature: 43,
        type: "LANG",
        alias: "pt",
        opDataLabelResource: 31606,
        name: "Portuguese",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-portugese-128x128.png"));

    // Feature 40 with alias "ru".
    _AddSafe(new LicenseModule(
        code: "UiLanguageRu",
        cryptoLicensingFeature: 40,
        type: "LANG",
        alias: "ru",
        opDataLabelResource: 31603,
        name: "Russian",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-russian-128x128.png"));

    // Feature 314 with alias "sv".
    _AddSafe(new LicenseModule(
        code: "UiLanguageSv",
        cryptoLicensingFeature: 314,
        type: "LANG",
        alias: "sv",
        opDataLabelResource: 73988,
        name: "Swedish",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-swedish-128x128.png"));

    // Feature 42 with alias "zh", the last language entry.
    _AddSafe(new LicenseModule(
        code: "UiLanguageZh",
        cryptoLicensingFeature: 42,
        type: "LANG",
        alias: "zh",
        opDataLabelResource: 31605,
        name: "Chinese",
        imageUrl: "https://media.vendor.example/cloud.vendor.example/img/unt/language-chinese-128x128.png"));

    // VARIOUS entry in category General with feature 239. It pairs with the next entry at 240.
    _AddSafe(new LicenseModule(
        code: "UserTypeAccountantReadAccessAssociatedIndependentCompany",
        cryptoLicensingFeature: 239,
        type: "VARIOUS",
        alias: "licextea2cr",
        opDataLabelResource: 60765,
        name: "Read access to independent company data as EOL accountant",
        imageUrl: "",
        category: "General",
        generalFeature: "Allow Use by Accountant also for read-access on associated independent companies",
        generalFeatureRes: "{res:fenladex_allow_use_by_accountant_read_access_associated_independent_company}"));

    // Feature 240 with alias "licextea2cw". Its generalFeature text extends the previous entry's
    // read access to read/write.
    _AddSafe(new LicenseModule(
        code: "UserTypeAccountantReadWriteAccessAssociatedIndependentCompany",
        cryptoLicensingFeature: 240,
        type: "VARIOUS",
        alias: "licextea2cw",
        opDataLabelResource: 60890,
        name: "Write access to independent company data as EOL accountant",
        imageUrl: "",
        category: "General",
        generalFeature: "Allow Use by Accountant also for read/write-access on associated independent companies",
        generalFeatureRes: "{res:fenladex_allow_use_by_accountant_read_write_access_associated_independent_company}"));

    // First USERTYPE entry, with feature 75. It carries category and general-feature fields, which
    // some USERTYPE entries omit.
    _AddSafe(new LicenseModule(
        code: "UserTypeConsultant",
        cryptoLicensingFeature: 75,
        type: "USERTYPE",
        alias: "consultant",
        opDataLabelResource: 31780,
        name: "Consultant / dealer",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-consultant-128x128.png",
        category: "General",
        generalFeature: "Is Consultant",
        generalFeatureRes: "{res:fenladex_is_consultant}"));

    // Feature 47 with an empty image string and label 31735.
    _AddSafe(new LicenseModule(
        code: "UserTypeDesigner",
        cryptoLicensingFeature: 47,
        type: "USERTYPE",
        alias: "designer",
        opDataLabelResource: 31735,
        name: "Designer",
        imageUrl: "",
        category: "General",
        generalFeature: "Is Designer User",
        generalFeatureRes: "{res:fenladex_is_designer_user}"));

    // USERTYPE entry with no category or general-feature arguments. The alias contains a space,
    // which is valid as a stored value.
    _AddSafe(new LicenseModule(
        code: "UserTypeFormLegalEntity",
        cryptoLicensingFeature: 289,
        type: "USERTYPE",
        alias: "form-legal entity",
        opDataLabelResource: 64666,
        name: "Legal form of organisation is a legal entity",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-form-legal-entity-128x128.png"));

    // Feature 290 with an alias that also contains spaces. It pairs with the entry above at 289.
    _AddSafe(new LicenseModule(
        code: "UserTypeFormNoLegalEntity",
        cryptoLicensingFeature: 290,
        type: "USERTYPE",
        alias: "form-no legal entity",
        opDataLabelResource: 64667,
        name: "Legal form of organisation is no legal entity",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-form-no-legal-entity-128x128.png"));

    // Feature 242 with alias "hosting".
    _AddSafe(new LicenseModule(
        code: "UserTypeHosting",
        cryptoLicensingFeature: 242,
        type: "USERTYPE",
        alias: "hosting",
        opDataLabelResource: 61606,
        name: "Hosting",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-hosting-128x128.png",
        category: "General",
        generalFeature: "Allow Use for Hosting",
        generalFeatureRes: "{res:fenladex_allow_use_for_hosting}"));

    // Feature 288 with alias "ind-acc-large". The 1.000 in name uses a dot as thousands separator
    // and is display text only.
    _AddSafe(new LicenseModule(
        code: "UserTypeIndustryAccountantLarge",
        cryptoLicensingFeature: 288,
        type: "USERTYPE",
        alias: "ind-acc-large",
        opDataLabelResource: 64665,
        name: "Accountant with more than 1.000 partitions / companies",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-ind-acc-large-128x128.png",
        category: "General",
        generalFeature: "Allow Use by Large Accountant",
        generalFeatureRes: "{res:fenladex_allow_use_by_large_accountant}"));

    // Feature 172 with alias "ind-acc-small". It is the counterpart of the large entry.
    _AddSafe(new LicenseModule(
        code: "UserTypeIndustryAccountantSmall",
        cryptoLicensingFeature: 172,
        type: "USERTYPE",
        alias: "ind-acc-small",
        opDataLabelResource: 40401,
        name: "Accountant with at most 1.000 partitions / companies",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-ind-acc-small-128x128.png",
        category: "General",
        generalFeature: "Allow Use by Small Accountant",
        generalFeatureRes: "{res:fenladex_allow_use_by_small_accountant}"));

    // Feature 173 with alias "ind-ent".
    _AddSafe(new LicenseModule(
        code: "UserTypeIndustryEntrepreneur",
        cryptoLicensingFeature: 173,
        type: "USERTYPE",
        alias: "ind-ent",
        opDataLabelResource: 40402,
        name: "Entrepreneur",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-ind-ent-128x128.png",
        category: "General",
        generalFeature: "Allow Use by Entrepreneur",
        generalFeatureRes: "{res:fenladex_allow_use_by_entrepreneur}"));

    // Feature 46 with alias "draritix". The generalFeature text describes a broader role than
    // name.
    _AddSafe(new LicenseModule(
        code: "UserTypeDraritix",
        cryptoLicensingFeature: 46,
        type: "USERTYPE",
        alias: "draritix",
        opDataLabelResource: 31736,
        name: "Draritix employee",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-draritix-employee-128x128.png",
        category: "General",
        generalFeature: "Is Developer or Manufacturer",
        generalFeatureRes: "{res:fenladex_is_developer_manufacturer}"));

    // Feature 356 with alias "oem". Not to be confused with the VARIOUS OEM entry at 383.
    _AddSafe(new LicenseModule(
        code: "UserTypeOem",
        cryptoLicensingFeature: 356,
        type: "USERTYPE",
        alias: "oem",
        opDataLabelResource: 85664,
        name: "OEM",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-oem-128x128.png",
        category: "General",
        generalFeature: "Is OEM User",
        generalFeatureRes: "{res:fenladex_is_oem_user}"));

    // Feature 48 with alias "user", the last USERTYPE entry.
    _AddSafe(new LicenseModule(
        code: "UserTypeUser",
        cryptoLicensingFeature: 48,
        type: "USERTYPE",
        alias: "user",
        opDataLabelResource: 31734,
        name: "End user",
        imageUrl: "https://media.vendor.example/cdn/any/img/usertype-user-128x128.png",
        category: "General",
        generalFeature: "Is Regular User",
        generalFeatureRes: "{res:fenladex_is_regular_user}"));

    // Only code, feature, type, alias and label resource are passed. Name, image and the
    // general-feature fields come from the constructor's defaults.
    _AddSafe(new LicenseModule(
        code: "VariousOnlineAssistance",
        cryptoLicensingFeature: 307,
        type: "VARIOUS",
        alias: "supforum",
        opDataLabelResource: 72557));

    // Feature 378 with label 64605, passed with the same reduced argument set.
    _AddSafe(new LicenseModule(
        code: "VariousPhoneAssistance",
        cryptoLicensingFeature: 378,
        type: "VARIOUS",
        alias: "supmail",
        opDataLabelResource: 64605));

    // Feature 379 with label 32484.
    _AddSafe(new LicenseModule(
        code: "VariousEmailAssistance",
        cryptoLicensingFeature: 379,
        type: "VARIOUS",
        alias: "supphone",
        opDataLabelResource: 32484));

    // The only LIC-type entry, with feature 381 and the reduced argument set. This is the last
    // definition registered.
    _AddSafe(new LicenseModule(
        code: "LicenseSubscriptionSoftwareEnglish",
        cryptoLicensingFeature: 381,
        type: "LIC",
        alias: "invswsubscren",
        opDataLabelResource: 64691));


            // Set only after every Add succeeded, so the fast-path check never sees a partly built
            // catalogue as complete.
            _licenseModulesRead = true;
        }
    }

    /// <summary>
    /// Converts the given license module code to the crypto licensing value.
    /// </summary>
    /// <param name="owner">The owner of the connector.</param>
    /// <param name="executionOptions">The options for this execution use.</param>
    /// <param name="moduleCode">The module code to match.</param>
    /// <returns>The corresponding Crypto Licensing value.</returns>
    public static Int32? LicenseModuleCodeToCryptoLicensingFeature(GlobalState owner, ExecutionOptions executionOptions, String moduleCode)
    {
      // Ensures the catalogue is loaded before the lookup, so the conversion works even when no
      // accessor was called first.
      ReadLicenseModules(owner, executionOptions);
      // An exact, case-sensitive match on the code. For example, "AllowDmsOpenFile" finds feature
      // 209, while "allowdmsopenfile" misses and reaches the throw. A null moduleCode makes
      // TryGetValue throw ArgumentNullException before any lookup.
      if (_LICENSE_MODULES.TryGetValue(moduleCode, out LicenseModule? result))
      {
        // May be null for registered codes that have no feature number, such as
        // "ProdDraritixConnect". Callers must tell a null result apart from the exception for
        // unknown codes.
        return result.CryptoLicensingFeature;
      }

      // Unknown codes throw instead of returning null, because null already means a registered
      // module without a feature number. The message includes the code that was searched.
      throw new DraritixSystemException(owner, executionOptions, "itgenlct001", $"No license module definition available for {moduleCode}.");
    }

    #endregion
}
