namespace Draritix.Basics
{
    /// <summary>
    /// Short names for known providers (data sources).
    /// </summary>
    public static class KnownProviderShortNames
    {
        /// <summary>
        /// Consts are compiled into each calling assembly, so changing a code needs every consumer
        /// rebuilt. A stored code that no longer matches any value here stops resolving to a
        /// provider.
        /// </summary>
        public const string ActiveCampaign                   = "acn";
        /// <summary>
        /// Codes differ in length and style; some are full names, others are two- or three-letter
        /// abbreviations.
        /// </summary>
        public const string AfasOnline                       = "afasonline"            ;
        public const string AtlassianConfluence              = "confluence"            ;
        public const string AtlassianJira                    = "jiracloud"             ;
        public const string AtlassianJiraServiceDesk         = "jiraservicedesk"       ;
        public const string Atom                             = "atom"                  ;

        /// <summary>
        /// Autotask provider for the ‘Autotask Web Service API’.
        /// 
        /// Department forecasting – Forecast, track, and assess monthly invoice and cost data for your service delivery
        /// organizations.\nResource and contract utilization – Report utilization by resource for chosen time periods
        /// to determine billing and costs per resource.\nApplication data connectivity – Connect Datto RMM and Datto BCDR data to
        /// the database to create custom reports.\nRevenue analysis – Report on invoice, time entry, and product sales
        /// information to gain insight on product or service successes.\nCost and margin analytics – Produce month-end balance
        /// sheet management reports that allow you to view the cost and revenue to analyze markup and gross margin.
        /// </summary>
        public const string Autotask                         = "autotask"              ;
        /// <summary>
        /// Codes are unique by value except for the deliberate aliases below. A new code must not
        /// reuse an existing value unless it is meant to resolve to the same provider.
        /// </summary>
        public const string Basecone                         = "basecone"              ;
        public const string BettyBlocks                      = "bettyblocks"           ;
        public const string BigDataJson                      = "bdjson"                ;
        public const string Bouw7                            = "bouw7"                 ;
        /// <summary>
        /// The code does not match the member name. Lookups go by the string, so search by value
        /// when tracing this provider.
        /// </summary>
        public const string Brevo                            = "sendinblue"            ;
        public const string Cache                            = "cache"                 ;
        public const string Calendly                         = "cly"                   ;
        public const string CbsNl                            = "cbsnl"                 ;
        public const string Chargebee                        = "cbe"                   ;
        public const string CyteMex                      = "cio"                   ;
        public const string Conversion                       = "conversion"            ;
        public const string Crisp                            = "crp"                   ;
        public const string DataDictionary                   = "dd"                    ;
        public const string DeepL                            = "dpl"                   ;
        public const string Discourse                        = "dce"                   ;
        public const string DocumentCloud                    = "docc"                  ;
        public const string Dropbox                          = "dropbox"               ;
        /// <summary>
        /// This is a real entry among the data source codes, not a placeholder value.
        /// </summary>
        public const string Dummy                            = "dummy"                 ;

        /// <summary>
        /// EasyFlex provider based on the ADO.Net provider with identifier <see cref="DraritixAdoNet"/>.
        /// </summary>
        public const string Easyflex                         = "easyflex"              ;
        /// <summary>
        /// The value is an abbreviation and does not spell out the member name.
        /// </summary>
        public const string EcbExchangeRates                 = "ecbexref"              ;
        public const string Edifact                          = "edi"                   ;

        /// <summary>
        /// Exact Online provider, without a specific flavour.
        /// </summary>
        public const string ExactOnline                      = "eol"                   ;

        /// <summary>
        /// Exact Online provider based on the best technology for this specific flavour.
        /// </summary>
        public const string ExactOnlinePremium               =
            KnownProviderShortNames.ExactOnline;

        /// <summary>
        /// Exact Online REST provider based on the ADO.Net provider with identifier <see cref="DraritixAdoNet"/>.
        /// </summary>
        public const string ExactOnlineRest                  =
            KnownProviderShortNames.ExactOnline;

        /// <summary>
        /// Exact Online provider with data sources as XML from the originally WCF API, now retired.
        /// </summary>
        public const string ExactOnlineXml                   =
            KnownProviderShortNames.ExactOnline;

        /// <summary>
        /// eZbase provider based on the ADO.Net provider with identifier <see cref="DraritixAdoNet"/>.
        /// </summary>
        public const string EzBase                           = "ezbase"                ;

        /// <summary>
        /// Alignment is inconsistent here and further down; only the string value matters.
        /// </summary>
        public const string Facebook                         = "facebook";
        public const string Firebird                         = "fb"                    ;
        public const string FiscaalGemak                     = "fgk"                   ;
        public const string Fortnox                          = "fnx"                   ;
        public const string Foxpro                           = "fp"                    ;
        public const string Freshdesk                        = "freshdesk";
        public const string Freshservice                     = "freshservice";
        public const string Ftp                              = "ftp"                   ;
        /// <summary>
        /// Unlike most codes, this one is mixed case. An ordinal, case-sensitive comparison would
        /// not match "github".
        /// </summary>
        public const string GitHub                           = "GitHub";
        /// <summary>
        /// This code is mixed case as well, for the same reason as GitHub.
        /// </summary>
        public const string GitLab                           = "GitLab";
        public const string GrippCrm                         = "gripp";
        public const string Horeko                           = "horeko"                ;
        public const string HubSpot                          = "hubspot";
        public const string IbmDb2Udb                        = "db2"                   ;
        public const string InMemoryStorage                  = "inmem"                 ;
        public const string Inspectlet                       = "inp"                   ;
        /// <summary>
        /// "int" is a short code that is also a C# keyword; it is kept only as a string value.
        /// </summary>
        public const string Internal                         = "int"                   ;

        /// <summary>
        /// The underlying provider based on a technical ADO.Net provider instead of a session manager.
        /// </summary>
        public const string DraritixAdoNet                  = "iat"                   ;
        /// <summary>
        /// The Draritix-prefixed members use short codes that do not contain the prefix, except the
        /// statuspage code.
        /// </summary>
        public const string DraritixBridgeOnline            = "bol"                   ;
        public const string DraritixStatuspage              = "draritixstatuspage"         ;
        public const string DraritixControl                 = "control"               ;
        public const string DraritixProducer                = "producer"              ;
        public const string DraritixScript                  = "script"                ;
        public const string IonBiz                           = "ionbiz"                ;
        public const string Kadaster                         = "kadaster"              ;
        /// <summary>
        /// This code is mixed case, so matching depends on how codes are compared.
        /// </summary>
        public const string KeePass                          = "KeePass";

        /// <summary>
        /// Knack provider based on the ADO.Net provider with identifier <see cref="DraritixAdoNet"/>.
        /// https://knack-js.github.io/Knack_API_Reference/#introduction
        /// </summary>
        public const string Knack                            = "knack";

        /// <summary>
        /// All KoopNl codes share the "koop" prefix followed by a short suffix.
        /// </summary>
        public const string KoopNlBwb                        = "koopbwb"               ;
        public const string KoopNlCvdr                       = "koopcvdr"              ;
        public const string KoopNlEuropeseRichtlijnen        = "kooper"                ;

        /// <summary>
        /// Central provider of official Dutch government publications via cOOp SRU
        /// (zoekservice.overheid.nl).
        /// </summary>
        public const string KoopNlOfficielePublicaties       = "koopop"                ;
        /// <summary>
        /// This is the only KoopNl entry without the padded alignment; its value follows the same
        /// "koop" prefix pattern.
        /// </summary>
        public const string KoopNlPlooi                      = "koopplooi";
        public const string KoopNlPucOpenData                = "kooppucod"             ;
        public const string KoopNlSamenwerkendeCatalogi      = "koopsc"                ;
        public const string KoopNlSgDigitaal                 = "koopsgd"               ;
        public const string KoopNlStaatsalmanak              = "koopsa"                ;
        public const string KoopNlTuchtrecht                 = "kooptr"                ;
        public const string KoopNlVerdragenbank              = "koopvb"                ;
        public const string KoopNlWetgevingskader            = "koopwd"                ;
        
        /// <summary>
        /// Identifiers are chosen to match with the previous hard-coded environment types.
        /// </summary>
        public const string LastResortOnWindows              = "lrw"                   ;

        /// <summary>
        /// The codes here are three-letter abbreviations that have to be kept unique among all
        /// values.
        /// </summary>
        public const string Localazy                         = "lcy"                   ;

        /// <summary>
        /// Provides writing messages to multiple output targets.
        /// </summary>
        public const string Logging                          = "logging"               ;

        /// <summary>
        /// The code does not contain the member's leading word.
        /// </summary>
        public const string LogiusCor                        = "cor"                    ;
        /// <summary>
        /// LoketNl is mixed case while LoketNlRest is lower case. They are two distinct codes under
        /// a case-sensitive comparison.
        /// </summary>
        public const string LoketNl                          = "LoketNl"                ;
        /// <summary>
        /// This REST variant has its own code rather than aliasing LoketNl, unlike the ExactOnline
        /// and Oracle variants.
        /// </summary>
        public const string LoketNlRest                      = "loketnlrest"            ;
        public const string Mail                             = "mail"                   ;
        public const string Matomo                           = "matomo";
        public const string Mendix                           = "mendix";
        public const string MicrosoftCloudOneNote            = "onenote";
        public const string MicrosoftGraph                   = "graph";
        public const string Minox                            = "minox"                  ;
        public const string Mkg                              = "mkg"                    ;
        public const string Mollie                           = "mollie"                 ;
        public const string Moneybird                        = "moneybird"              ;
        /// <summary>
        /// Compare this with UniversalSqlMsTds, which has a separate code for the same database
        /// family.
        /// </summary>
        public const string MsSqlServer                      = "mssql"                  ;
        public const string MySql                            = "mysql"                 ;
        public const string Nasa                             = "nasa"                  ;
        public const string Nextcloud                        = "ncl"                   ;

        /// <summary>
        /// Nmbrs provider based on the SOAP/XML API.
        /// https://nmbrsnl.docs.apiary.io/#/introduction/performance
        /// </summary>
        public const string NmbrsNl                          = "nmbrs"                 ;

        /// <summary>
        /// Provider for the Nmbrs API based on the generic ADO.Net provider.
        /// https://nmbrsnl.docs.apiary.io
        /// </summary>
        public const string NmbrsRest                        = "nmbrsrest"             ;
        /// <summary>
        /// The code is a three-letter abbreviation.
        /// </summary>
        public const string Notubiz                          = "nbz"                   ;

        /// <summary>
        /// Background OAuth 2.0 provider based on the normal OAuth 2.0 provider.
        /// </summary>
        public const string OAuthBackground                  = "oauth"                 ;
        /// <summary>
        /// The code is the plain name in lower case.
        /// </summary>
        public const string Octopus                          = "octopus"               ;

        /// <summary>
        /// Odbc provider.
        /// </summary>
        public const string Odbc                             = "odbc";

        /// <summary>
        /// Connection to a shared database in Odoo through PostgreSQL.
        /// </summary>
        public const string Odoo                             = "odoo"                  ;

        /// <summary>
        /// ArchiMate® model files created by Archi® and crowdsource providers via OpenArch API.
        /// </summary>
        public const string OpenArch                         = "openarch";
        /// <summary>
        /// The code is a three-letter abbreviation.
        /// </summary>
        public const string OpenBesluitvorming               = "obv";
        public const string OpenExchangeRates                = "openexra"               ;
        public const string OpenSpendingNl                   = "osnl"                   ;

        /// <summary>
        /// Legacy Oracle provider using Oracle.DataAccess.dll.
        /// </summary>
        public const string OracleLegacy                     = "oracle"                ;

        /// <summary>
        /// Oracle Database Provider for .NET, Managed Driver based on Oracle.ManagedDataAccess.dll.
        /// Targets .NET Framework 4.0 and .NET Standard 2.0, following the support policy for Microsoft's products and services.
        /// .NET platforms supported are .NET Framework, .NET Core, and Full-Framework Mono.
        /// </summary>
        public const string OracleManaged                    =
            KnownProviderShortNames.OracleLegacy;

        /// <summary>
        /// Oracle Database Provider for .NET, Managed Driver based on Oracle.ManagedDataAccess.Core.dll.
        /// Targets .NET Standard 2.1, .NET 5.0, .NET Core and .NET Framework following the .NET 5+ behavior.
        /// </summary>
        public const string OracleManagedCore                =
            KnownProviderShortNames.OracleLegacy;

        /// <summary>
        /// Os provider.
        /// </summary>
        public const string Os                               = "os"                     ;

        /// <summary>
        /// The codes in this block are lower case.
        /// </summary>
        public const string Outlook                          = "outlook"                ;
        public const string PayPal                           = "paypal"                 ;
        public const string PipeDrive                        = "pipedrive"              ;
        /// <summary>
        /// "pg" is reused as the suffix of UniversalSqlPostgreSql, but the two remain distinct
        /// codes.
        /// </summary>
        public const string PostgreSql                       = "pg"                     ;
        public const string Postman                          = "pmn"                    ;
        public const string RdwNl                            = "rdwnl"                  ;
        public const string Robaws                           = "rbs"                    ;
        public const string Roller                           = "roller"                 ;
        public const string Rss20                            = "rss"                    ;

        /// <summary>
        /// "sf" is short enough to collide easily; check existing values before adding similar
        /// codes.
        /// </summary>
        public const string Salesforce                       = "sf"                    ;
        public const string Sftp                             = "sftp";
        /// <summary>
        /// The code is short and lower case, like the others here.
        /// </summary>
        public const string Sie                              = "sie";
        public const string Simplicate                       = "spe"                   ;

        /// <summary>
        /// The codes in this block are lower case.
        /// </summary>
        public const string Smartsheet                       = "smartsheet"            ;
        public const string SnelStart                        = "snelstart"             ;
        public const string Stripo                           = "stripo";

        /// <summary>
        /// SWIFT MT940 with Rabobank particularities.
        /// https://nl.wikipedia.org/wiki/MT940 
        /// </summary>
        public const string SwiftMt940Rabo                   = "mt940rabo"             ;
        /// <summary>
        /// Teamleader Focus.
        /// </summary>
        public const string TeamleaderFocus                  = "teamleader";
        /// <summary>
        /// The two Orbit codes share the "teamleaderorbit" prefix. Prefix-based matching would
        /// confuse them.
        /// </summary>
        public const string TeamleaderOrbitRegularApi        = "teamleaderorbit";
        public const string TeamleaderOrbitReporting         = "teamleaderorbitreporting";
        public const string TeamViewer                       = "teamviewer"            ;
        public const string Tixly                            = "tixly"                 ;
        public const string TweedeKamerNl                    = "tweedekamernl"         ;
        public const string TweedeKamerV2                    = "tk2"                   ;
        public const string Twinfield                        = "twinfield"             ;

        /// <summary>
        /// Uses native MS SQL Server driver for SQL Server.
        /// </summary>
        public const string UniversalSqlMsTds                = "usqlsrv-tds";

        /// <summary>
        /// For example, native MySQL driver.
        /// </summary>
        public const string UniversalSqlMySql                = "usqlsrv-mys";

        /// <summary>
        /// For example, native PostgreSQL driver.
        /// </summary>
        public const string UniversalSqlPostgreSql           = "usqlsrv-pg";

        /// <summary>
        /// The code is short and lower case.
        /// </summary>
        public const string Vies                             = "vies";
        public const string VirusTotal                       = "virustotal"            ;
        /// <summary>
        /// The code does not contain the member's leading word.
        /// </summary>
        public const string VismaAccountView                 = "av"                    ;
        public const string VismaEAccounting                 = "eaccounting"           ;
        public const string VismaNet                         = "vnet"                  ;
        public const string VismaSevera                      = "severa"                ;
        public const string Waypoint                         = "wpt"                   ;
        public const string Webflow                          = "webflow"               ;
        public const string WebService                       = "ws"                    ;
        public const string Wikipedia                        = "wikipedia"             ;
        /// <summary>
        /// Xaa30 and Xaa31 share "xaa", so a code alone cannot tell the two versions apart.
        /// </summary>
        public const string Xaa30                            = "xaa"                   ;
        public const string Xaa31                            = "xaa"                   ;
        /// <summary>
        /// Xaf10, Xaf30, Xaf31 and Xaf32 all map to "xaf"; any version distinction has to come from
        /// somewhere other than this code.
        /// </summary>
        public const string Xaf10                            = "xaf"                   ;
        public const string Xaf30                            = "xaf"                   ;
        public const string Xaf31                            = "xaf"                   ;
        public const string Xaf32                            = "xaf"                   ;
        /// <summary>
        /// Only one Xas version is listed, with its own code "xas".
        /// </summary>
        public const string Xas70                            = "xas"                   ;
        public const string YouTrack                         = "youtrack"              ;
        public const string Yuki                             = "yuki"                  ;
        public const string Zoom                             = "zoom"                  ;
    }
}
