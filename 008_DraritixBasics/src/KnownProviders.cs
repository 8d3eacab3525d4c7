/*
 * Answers questions about data providers identified by name: whether a provider may be used, its
 * product phase, forum tag, short commercial name and mapped property name. Every name-based
 * getter funnels through FindPropertiesForProviderName. That method uses the shared
 * _providersByName dictionary once it exists and otherwise scans the full provider-to-property
 * mapping in order. The allowance checks first refuse providers by product phase and then defer to
 * LicenseUtility with the provider's license module. The name lists declared at the end
 * (AllProviders and the frozen open source and genuine web sets) are built once, when the type is
 * initialized.
 */
using System;
using System.Collections.Frozen;
using System.Linq;

namespace Draritix.Basics
{
    /// <summary>
    /// Properties of all known providers.
    /// </summary>
    public static partial class KnownProviders
    {

        /// <summary>
        /// Central lookup shared by the name-based getters below. It returns the provider record,
        /// or null when no entry has this name. Every caller shown here rejects null or empty names
        /// before calling it, so this method does not handle them itself.
        /// </summary>
        static Provider FindPropertiesForProviderName(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // The dictionary path is taken only once _providersByName has been assigned. Until
            // then, each call pays for the linear scan further down.
            if (_providersByName != null)
            {
                // TryGetValue matches the key under whatever comparer the dictionary was built
                // with. A miss turns into a null result instead of an exception, so both lookup
                // paths report an unknown provider the same way.
                if (!_providersByName.TryGetValue(providerName, out Provider provider))
                {
                    return null;
                }

                return provider;
            }

            // Fallback when the dictionary is not there: walks the mapping for this owner and
            // these options, and returns the first entry whose ProviderName equals the name.
            // String == is ordinal and case-sensitive, so "sqlserver" does not find a "SqlServer"
            // entry here, while FindPropertiesForProviderCode would. FirstOrDefault yields null
            // when nothing matches, and if two entries share a name the earlier one wins.
            return GetProviderToPropertyMapping(
                        owner
                      , executionOptions
                      ).FirstOrDefault(
                          b => b.ProviderName == providerName);
        }

        /// <summary>
        /// Indicates if the provider deals with the operating system level.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="name">Name to verify.</param>
        public static bool IsOsLevelProvider(GlobalState owner, ExecutionOptions executionOptions, String name)
        {
            // Only the name decides the result; owner and executionOptions are not read. The
            // comparison is ordinal and case-sensitive against KnownProviders.Os, so a name that
            // differs only in casing yields false.
            if (name == KnownProviders.Os)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the forum tag.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="providerName">Name to retrieve.</param>
        public static String GetForumsTagForProvider(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // Null or empty names skip the lookup entirely and fall through to the null result.
            if (!String.IsNullOrEmpty(providerName))
            {
                // The lookup may return null for an unknown name, which is why the check below
                // tests for null before reading ForumsTag.
                Provider properties =
                    FindPropertiesForProviderName(
                      owner
                    , executionOptions
                    , providerName
                    );

                // An empty ForumsTag is treated the same as a missing provider, so callers never
                // receive an empty string, only a non-empty tag or null.
                if (properties != null
                 && !String.IsNullOrEmpty(properties.ForumsTag))
                {
                    return properties.ForumsTag;
                }
            }

            // Null covers three cases that callers cannot tell apart: no name given, an unknown
            // provider, or a provider without a forum tag.
            return null;
        }

        /// <summary>
        /// Get the short commercial product name.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="providerName">Name to retrieve.</param>
        public static String GetCommercialNameShortForProvider(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // Same shape as GetForumsTagForProvider: an empty name never reaches the lookup.
            if (!String.IsNullOrEmpty(providerName))
            {
                Provider properties =
                    FindPropertiesForProviderName(
                      owner
                    , executionOptions
                    , providerName
                    );

                // An empty CommercialNameShort is turned into null, so a non-null result always
                // has at least one character.
                if (properties != null
                 && !String.IsNullOrEmpty(properties.CommercialNameShort))
                {
                    return properties.CommercialNameShort;
                }
            }

            // Null again means no name, an unknown provider or no short name.
            // GetPropertiesForProvider can tell the first two apart from the third, because it
            // returns the record itself.
            return null;
        }

        /// <summary>
        /// Indicates if the provider can be used. License restrictions may limit usage.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="providerName">Name to verify.</param>
        public static bool IsProviderAllowed(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // A null or empty name is reported as not allowed instead of raising an error.
            if (!String.IsNullOrEmpty(providerName))
            {
                Provider properties =
                    FindPropertiesForProviderName(
                      owner
                    , executionOptions
                    , providerName
                    );

                // An unknown provider also ends in false at the bottom. GetPropertyIsAllowed
                // instead throws for the same input.
                if (properties != null)
                {
                    // Dead or gathering product phase.
                    //
                    if (properties.ProductPhase == ProductPhase.Dead
                     || properties.ProductPhase == ProductPhase.Gathering)
                    { // Documentation will have to suffice.
                        // Dead and Gathering are refused before any license check, so no license
                        // can enable a provider in those phases. ProductPhase.Unknown is not
                        // refused here and still reaches the license check, whereas
                        // GetPropertyIsAllowed refuses it.
                        return false;
                    }

                    // For every other phase, the answer comes entirely from LicenseUtility, which
                    // is keyed on the provider's LicenseModule rather than on its name.
                    return
                        LicenseUtility.IsProviderAllowed(
                            owner
                        , executionOptions
                        , properties.LicenseModule
                        );
                }
            }

            // Reached for empty names and for names that have no provider record.
            return false;
        }

        /// <summary>
        /// Get the product phase of the provider.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="providerName">Name to verify.</param>
        public static ProductPhase? GetProviderProductPhase(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // The nullable result lets callers tell an unknown provider (null) apart from a known
            // provider whose phase is ProductPhase.Unknown.
            if (!String.IsNullOrEmpty(providerName))
            {
                Provider properties =
                    FindPropertiesForProviderName(
                      owner
                    , executionOptions
                    , providerName
                    );

                if (properties != null)
                {
                    // The phase is returned as stored, with no filtering. A Dead provider still
                    // reports Dead here even though the allowance checks refuse it.
                    return properties.ProductPhase;
                }
            }

            // Null for an empty name or an unknown provider.
            return null;
        }

        /// <summary>
        /// Get the properties of the provider.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="providerName">Name to retrieve.</param>
        public static Provider GetPropertiesForProvider(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // An empty name returns null without touching the lookup.
            if (String.IsNullOrEmpty(providerName))
            {
                return null;
            }

            // Returns the whole provider record, so callers can read fields that the narrower
            // getters normalize or hide. The result is null when the name is unknown.
            return
                FindPropertiesForProviderName(
                  owner
                , executionOptions
                , providerName
                );
        }

        /// <summary>
        /// Find the properties of the provider by its code, ignoring case.
        /// </summary>
        /// <param name="providerCode">Code to find.</param>
        public static Provider FindPropertiesForProviderCode(String providerCode)
        {
            // A null or empty code returns null without scanning.
            if (String.IsNullOrEmpty(providerCode))
            {
                return null;
            }

            // Unlike the name-based lookups, this always scans GetProviderToPropertyMapping(), the
            // overload without owner or options, and never consults _providersByName. The
            // comparison ignores case, so "sqlserver" finds the "SqlServer" entry; the first match
            // in mapping order wins.
            return GetProviderToPropertyMapping().FirstOrDefault(
                b => String.Equals(b.ProviderName, providerCode, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Get the name of the property associated with the provider.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="providerName">Name to retrieve.</param>
        public static String GetPropertyName(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // An empty name returns null, but a non-empty name with no provider record throws
            // below instead of returning null.
            if (String.IsNullOrEmpty(providerName))
            {
                return null;
            }

            // Called before the lookup here and in GetPropertyIsAllowed, but not in the other
            // getters. The lookup afterwards still falls back to scanning the mapping if
            // _providersByName remains null.
            EnsureProvidersLoaded(owner, executionOptions);

            // The same shared lookup as the getters above, so the same case-sensitivity rules
            // apply to providerName.
            Provider properties =
                FindPropertiesForProviderName(
                  owner
                , executionOptions
                , providerName
                );

            // An unmapped name counts as an error in this method, because a property name is
            // expected for every provider passed in.
            if (properties == null)
            {
                // The message code and text set this failure apart from the similar one thrown by
                // GetPropertyIsAllowed, and the provider name is passed along with it.
                throw new DraritixSystemException(owner, executionOptions, "itgenkpr003", $"The provider '{providerName}' has no mapping to property name.", null, null, providerName, null, false, null, false, null, null, null, null, null, null, null, null, null);
            }

            // Only a missing record throws. A record whose VisionPropertyName is null or empty is
            // returned as is.
            return properties.VisionPropertyName;
        }

        /// <summary>
        /// Indicates if the property of the provider is allowed. License restrictions may limit usage.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">Options settings used during this execution.</param>
        /// <param name="providerName">Name to verify.</param>
        public static bool? GetPropertyIsAllowed(GlobalState owner, ExecutionOptions executionOptions, String providerName)
        {
            // The result has three values: null for an empty name, and false or true for a known
            // provider. An unknown provider throws instead.
            if (String.IsNullOrEmpty(providerName))
            {
                return null;
            }

            // Same preparation step as in GetPropertyName, done before the lookup.
            EnsureProvidersLoaded(owner, executionOptions);

            Provider properties =
                FindPropertiesForProviderName(
                  owner
                , executionOptions
                , providerName
                );

            // Stricter than IsProviderAllowed, which quietly returns false for an unknown
            // provider.
            if (properties == null)
            {
                // A distinct message code from the one in GetPropertyName, so the two failures can
                // be told apart in logs.
                throw new DraritixSystemException(owner, executionOptions, "itgenkpr029", $"The provider '{providerName}' has no mapping to property is allowed.", null, null, providerName, null, false, null, false, null, null, null, null, null, null, null, null, null);
            }

            // Refuses ProductPhase.Unknown as well as Dead and Gathering. For example, a provider
            // in the Unknown phase whose license module is licensed gets true from
            // IsProviderAllowed but false here.
            if (properties.ProductPhase == ProductPhase.Dead
             || properties.ProductPhase == ProductPhase.Gathering
             || properties.ProductPhase == ProductPhase.Unknown)
            {
                // Phase refusals win over any license, so the license check below is not reached.
                return false;
            }

            // For every remaining phase, the license check on LicenseModule decides, exactly as in
            // IsProviderAllowed.
            return
                LicenseUtility.IsProviderAllowed(
                    owner
                , executionOptions
                , properties.LicenseModule
                );
        }

        /// <summary>
        /// All provider names.
        /// </summary>
        public static readonly String[] AllProviders =
    [
        "Access",
        "ActCRM",
        "ActiveCampaign",
        "ActOn",
        "Acumatica",
        "AdobeAnalytics",
        "Adp",
        "AfasOnline",
        "Airtable",
        "AmazonAthena",
        "AmazonDynamoDB",
        "AmazonMarketplace",
        "AmazonS3",
        "Asana",
        "Confluence",
        "JIRA",
        "JiraServiceDesk",
        "Atom10",
        "AuthorizeNet",
        "Autotask",
        "AvalaraAvaTax",
        "Avro",
        "AzureActiveDirectory",
        "AzureAnalysisServices",
        "AzureDataCatalog",
        "AzureDataLakeStorage",
        "AzureDevOps",
        "AzureManagement",
        "AzureSynapse",
        "AzureTable",
        "Basecamp",
        "Basecone",
        "BettyBlocks",
        "BigCommerce",
        "BigDataJson",
        "BigQuery",
        "BingAds",
        "BingSearch",
        "BitBucket",
        "BolCom",
        "Bouw7",
        "Box",
        "Sendinblue",
        "Bugzilla",
        "Bullhorn",
        "BullhornCrm",
        "Calendly",
        "Carerix",
        "CaseWare",
        "Cassandra",
        "CbsNl",
        "Chargebee",
        "CirNl",
        "Cloudant",
        "CockroachDB",
        "CyteMex",
        "Conversion",
        "CosmosDB",
        "Couchbase",
        "CouchDB",
        "Crisp",
        "Databricks",
        "DataCache",
        "DataDictionary",
        "DataDictionaryInMemory",
        "DeepL",
        "Discourse",
        "DocumentCloud",
        "DocuSign",
        "Dropbox",
        "Dummy",
        "DummyForDraritixBusiness",
        "DynamicsAx",
        "DynamicsCrm",
        "DynamicsNav",
        "Eancom",
        "Easyflex",
        "EBayAnalytics",
        "EcbExchangeRates",
        "Edifact",
        "Elasticsearch",
        "EnterpriseDB",
        "EpicorERP",
        "ExactOnlineAll",
        "ExactOnlineForDraritixBusiness",
        "ExactOnlinePremium",
        "ExactOnlineRest",
        "ExactOnline",
        "EzBase",
        "Facebook",
        "FacebookAds",
        "FatSecret",
        "FinancialForce",
        "Firebird",
        "FiscaalGemak",
        "Fortnox",
        "Foxpro",
        "FreshBooks",
        "Freshdesk",
        "Freshservice",
        "Ftp",
        "GitHub",
        "GitLab",
        "GoogleAnalytics",
        "GoogleCalendar",
        "GoogleCloudStorage",
        "GoogleContacts",
        "GoogleDataCatalog",
        "GoogleDrive",
        "GoogleSearch",
        "GoogleSheets",
        "GoogleSpanner",
        "GraphQL",
        "Greenplum",
        "GrippCrm",
        "HarperDB",
        "Harvest",
        "HBase",
        "HCLDomino",
        "HDFS",
        "Highrise",
        "Hipaa",
        "Hive",
        "Horeko",
        "HubSpot",
        "IBMCloudObjectStorage",
        "IBMCloudSQLQuery",
        "IbmDb2Udb",
        "IBMInformix",
        "Impala",
        "InMemoryStorage",
        "Inspectlet",
        "Interbase",
        "Internal",
        "DraritixAdoNet",
        "DraritixBridgeOnline",
        "DraritixBusiness",
        "DraritixCloud",
        "DraritixControl",
        "DraritixCustomerService",
        "DraritixEstate",
        "DraritixCloudOAuth",
        "DraritixOAuthCredentialsServer",
        "DraritixProducer",
        "DraritixStatuspage",
        "DraritixVisionForDraritixBusiness",
        "IonBiz",
        "Kadaster",
        "Kafka",
        "KeePass",
        "Kintone",
        "Knack",
        "KoopNlBwb",
        "KoopNlCvdr",
        "KoopNlEuropeseRichtlijnen",
        "KoopNlOfficielePublicaties",
        "KoopNlPlooi",
        "KoopNlPucOpenData",
        "KoopNlSamenwerkendeCatalogi",
        "KoopNlSgDigitaal",
        "KoopNlStaatsalmanak",
        "KoopNlTuchtrecht",
        "KoopNlVerdragenbank",
        "KoopNlWetgevingskader",
        "LastResort",
        "LastResortOnWindows",
        "Ldap",
        "Legalsense",
        "LinkedIn",
        "LiveChat",
        "Localazy",
        "Logging",
        "LogiusCor",
        "LoketNlRest",
        "Magento",
        "Mail",
        "MailChimp",
        "Mapping",
        "MariaDB",
        "MarkLogic",
        "Matomo",
        "Mendix",
        "MicrosoftCloudOneNote",
        "MicrosoftDataverse",
        "Excel",
        "MicrosoftGraph",
        "MicrosoftPlanner",
        "MicrosoftTeams",
        "Minox",
        "Mkg",
        "Mollie",
        "Moneybird",
        "MondayCom",
        "MongoDB",
        "SqlServer",
        "MYOBAccountRight",
        "MySql",
        "Nasa",
        "NedapPep",
        "Neo4J",
        "NetSuite",
        "Nextcloud",
        "Nimble",
        "NmbrsNl",
        "NmbrsRest",
        "Notubiz",
        "OAuthHeadless",
        "OAuthUI",
        "Octopus",
        "OData",
        "Odbc",
        "Odoo",
        "OpenArch",
        "OpenBesluitvorming",
        "OpenExchangeRates",
        "OpenOnderwijsData",
        "OpenSpendingNl",
        "OracleEloqua",
        "OracleFinancialsCloud",
        "OracleHCMCloud",
        "OracleManaged",
        "OracleManaged",
        "OracleSales",
        "OracleServiceCloud",
        "Os",
        "Ossus",
        "Outlook",
        "Outreachio",
        "Parquet",
        "Paylocity",
        "PayPal",
        "Phoenix",
        "Pinterest",
        "PipeDrive",
        "Podio",
        "PostgreSql",
        "Postman",
        "Presto",
        "ProActive",
        "QuickBase",
        "QuickBooks",
        "QuickBooksOnline",
        "QuickBooksPOS",
        "RaisersEdgeNXT",
        "RdwNl",
        "Reckon",
        "ReckonAccountsHosted",
        "Redis",
        "Redshift",
        "Reeleezee",
        "RijkswaterstaatNl",
        "Robaws",
        "RocketChat",
        "Roller",
        "Rss20",
        "Sage200",
        "Sage300",
        "Sage50UK",
        "SageCloudAccounting",
        "SageIntacct",
        "Salesforce",
        "SalesforceEinstein",
        "Salesloft",
        "SAP",
        "SAPBusinessOne",
        "SAPConcur",
        "SAPFieldglass",
        "SAPHybrisC4C",
        "SAPSuccessFactors",
        "SASDataSets",
        "SendGrid",
        "ServiceNow",
        "Sftp",
        "ShipStation",
        "Shopify",
        "Sie",
        "SilverEssence",
        "Simplicate",
        "SingleStore",
        "Slack",
        "Smartsheet",
        "SnapchatAds",
        "SnelStart",
        "Snowflake",
        "Spark",
        "Splunk",
        "SQLite",
        "Square",
        "StackExchange",
        "Streak",
        "Stripe",
        "Stripo",
        "SugarCrm",
        "SuiteCRM",
        "SurveyMonkey",
        "SwiftMt940Rabo",
        "Tally",
        "TaxJar",
        "Teamleader",
        "Orbit",
        "OrbitReporting",
        "TeamViewer",
        "Teradata",
        "TigerGraph",
        "TimeChimp",
        "Tixly",
        "Transus",
        "Trello",
        "TSheets",
        "TweedeKamerNl",
        "TweedeKamerV2",
        "Twilio",
        "Twinfield",
        "Twitter",
        "Ubl20",
        "Ubl21",
        "UniversalSqlMsTds",
        "UniversalSqlMySql",
        "UniversalSqlPostgreSql",
        "Veeva",
        "VeevaCRM",
        "Vies",
        "VirusTotal",
        "AccountView",
        "AccountViewNet",
        "VismaEAccounting",
        "VismaNet",
        "VismaNetForDraritixBusiness",
        "VismaSevera",
        "WaveFinancial",
        "Waypoint",
        "Webflow",
        "WebhookRegistration",
        "Wikipedia",
        "Wmi",
        "WooCommerce",
        "WordPress",
        "Workday",
        "X12",
        "Xaa30",
        "Xaa31",
        "Xaf10",
        "Xaf30",
        "Xaf31",
        "Xaf32",
        "Xaf32ForDraritixBusiness",
        "Xas70",
        "Xero",
        "XeroWorkflowMax",
        "YouTrack",
        "Yuki",
        "Zendesk",
        "ZohoBooks",
        "ZohoCreator",
        "ZohoProjects",
        "Zoom",
        "Zuora"
    ];

        /// <summary>
        /// All open source providers.
        /// </summary>
        private static System.Collections.Generic.HashSet<String> _allOpenSourceProviders = null;

        /// <summary>
        /// Lock object for lazy initialization of all open source providers.
        /// </summary>
        private static readonly Object _allOpenSourceProvidersLock = new Object();

        /// <summary>
        /// All open source providers.
        /// </summary>
        private static readonly FrozenSet<String> _allOpenSourceProvidersFrozen = new System.Collections.Generic.HashSet<String>
        {
            "ActiveCampaign",
            "AfasOnline",
            "Confluence",
            "JIRA",
            "JiraServiceDesk",
            "Atom10",
            "Autotask",
            "BettyBlocks",
            "BigDataJson",
            "Bouw7",
            "Sendinblue",
            "Calendly",
            "CbsNl",
            "Chargebee",
            "CyteMex",
            "Conversion",
            "Crisp",
            "DataCache",
            "DataDictionary",
            "DeepL",
            "Discourse",
            "DocumentCloud",
            "Dropbox",
            "Dummy",
            "DummyForDraritixBusiness",
            "Easyflex",
            "EcbExchangeRates",
            "Edifact",
            "ExactOnlineAll",
            "ExactOnlineForDraritixBusiness",
            "ExactOnlineRest",
            "ExactOnline",
            "EzBase",
            "Facebook",
            "Firebird",
            "FiscaalGemak",
            "Fortnox",
            "Foxpro",
            "Freshdesk",
            "Freshservice",
            "Ftp",
            "GitHub",
            "GitLab",
            "GrippCrm",
            "Horeko",
            "HubSpot",
            "IbmDb2Udb",
            "InMemoryStorage",
            "Internal",
            "DraritixAdoNet",
            "Script",
            "DraritixBridgeOnline",
            "DraritixBusiness",
            "DraritixCloud",
            "DraritixControl",
            "DraritixEstate",
            "DraritixCloudOAuth",
            "DraritixOAuthCredentialsServer",
            "DraritixProducer",
            "DraritixStatuspage",
            "IonBiz",
            "Inspectlet",
            "Kadaster",
            "KeePass",
            "Knack",
            "KoopNlBwb",
            "KoopNlCvdr",
            "KoopNlEuropeseRichtlijnen",
            "KoopNlOfficielePublicaties",
            "KoopNlPlooi",
            "KoopNlPucOpenData",
            "KoopNlSamenwerkendeCatalogi",
            "KoopNlSgDigitaal",
            "KoopNlStaatsalmanak",
            "KoopNlTuchtrecht",
            "KoopNlVerdragenbank",
            "KoopNlWetgevingskader",
            "LastResort",
            "LastResortOnWindows",
            "Localazy",
            "Logging",
            "LogiusCor",
            "LoketNlRest",
            "Magento",
            "Mail",
            "Matomo",
            "Mendix",
            "MicrosoftCloudOneNote",
            "MicrosoftGraph",
            "Minox",
            "Mkg",
            "Mollie",
            "Moneybird",
            "SqlServer",
            "MySql",
            "Nasa",
            "Nextcloud",
            "NmbrsNl",
            "NmbrsRest",
            "Notubiz",
            "OAuthHeadless",
            "Octopus",
            "Odbc",
            "Odoo",
            "OpenArch",
            "OpenBesluitvorming",
            "OpenExchangeRates",
            "OpenSpendingNl",
            "Smartsheet",
            "Stripo",
            "OracleManaged",
            "OracleManaged",
            "Os",
            "Ossus",
            "Outlook",
            "PayPal",
            "PipeDrive",
            "PostgreSql",
            "Postman",
            "Postman",
            "RdwNl",
            "Robaws",
            "Roller",
            "Rss20",
            "Salesforce",
            "Sftp",
            "Sie",
            "Simplicate",
            "Slack",
            "SnelStart",
            "StackExchange",
            "SwiftMt940Rabo",
            "Teamleader",
            "Orbit",
            "OrbitReporting",
            "TeamViewer",
            "Teradata",
            "Tixly",
            "TweedeKamerNl",
            "TweedeKamerV2",
            "Twinfield",
            "Twitter",
            "UniversalSqlMsTds",
            "UniversalSqlMySql",
            "UniversalSqlPostgreSql",
            "Vies",
            "VirusTotal",
            "AccountView",
            "VismaEAccounting",
            "VismaNet",
            "VismaNetForDraritixBusiness",
            "VismaSevera",
            "Wikipedia",
            "Waypoint",
            "Webflow",
            "Wmi",
            "Xaa30",
            "Xaa31",
            "Xaf10",
            "Xaf30",
            "Xaf31",
            "Xaf32",
            "Xaf32ForDraritixBusiness",
            "Xas70",
            "YouTrack",
            "Yuki",
            "Zoom"
        }.ToFrozenSet();

        /// <summary>
        /// All genuine web providers.
        /// </summary>
        private static readonly FrozenSet<String>
            _allGenuineWebProvidersFrozen =
            new System.Collections.Generic.HashSet<String>
            {
                "Atom10",
                "Discourse",
                "GitHub",
                "GitLab",
                "LastResort",
                "LastResortOnWindows",
                "Rss20",
                "CbsNl",
                "DataCache",
                "DataDictionary",
                "DocumentCloud",
                "Dummy",
                "EcbExchangeRates",
                "InMemoryStorage",
                "DraritixCloudOAuth",
                "DraritixOAuthCredentialsServer",
                "Script",
                "Kadaster",
                "KeePass",
                "LogiusCor",
                "Mail",
                "Nasa",
                "Notubiz",
                "OAuthHeadless",
                "OAuthUI",
                "OpenArch",
                "OpenBesluitvorming",
                "OpenExchangeRates",
                "OpenSpendingNl",
                "Outlook",
                "RdwNl",
                "TeamViewer",
                "TweedeKamerNl",
                "TweedeKamerV2",
                "VirusTotal",
                "Wikipedia",
                "Wmi",
            }.ToFrozenSet();

        /// <summary>
        /// Lock object.
        /// </summary>
        private static readonly Object _providersLock = new Object();
    }
}
