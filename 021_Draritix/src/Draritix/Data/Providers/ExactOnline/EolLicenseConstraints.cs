using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;


namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Constraints when using Exact Online Licenses.
  /// </summary>
  public class EolLicenseConstraints
  {
    /// <summary>
    /// Top-level domain of Exact Online in the Netherlands.
    /// </summary>
    public const string TopLevelNetherlands = "nl";
    /// <summary>
    /// Top-level domain of Exact Online in Belgium.
    /// </summary>
    public const string TopLevelBelgium = "be";
    /// <summary>
    /// Top-level domain of Exact Online in Germany.
    /// </summary>
    public const string TopLevelGermany = "de";
    /// <summary>
    /// Top-level domain of Exact Online in Spain.
    /// </summary>
    public const string TopLevelSpain = "es";
    /// <summary>
    /// Top-level domain of Exact Online in France.
    /// </summary>
    public const string TopLevelFrance = "fr";
    /// <summary>
    /// Top-level domain of Exact Online in the United Kingdom.
    /// </summary>
    public const string TopLevelUnitedKingdom = "uk";
    /// <summary>
    /// Top-level domain of Exact Online in the United States of America.
    /// </summary>
    public const string TopLevelUsa = "com";
    /// <summary>
    /// Common URL which can be used for any Exact Online environment.
    /// </summary>
    public const string StartExactOnlineUrl = "https://start.exactonline";

    /// <summary>
    /// Client ID registered for the Netherlands.
    /// </summary>
    private const string ClientIdNetherlands = "YOUR-NL-CLIENT-ID";

    /// <summary>
    /// Client ID registered for Belgium.
    /// </summary>
    private const string ClientIdBelgium = "YOUR-BE-CLIENT-ID";

    /// <summary>
    /// Client secret registered for the Netherlands.
    /// </summary>
    private const string ClientSecretNetherlands = "YOUR-NL-CLIENT-SECRET";

    /// <summary>
    /// Client secret registered for Belgium.
    /// </summary>
    private const string ClientSecretBelgium = "YOUR-BE-CLIENT-SECRET";

    /// <summary>
    /// Application switch to trial if existing. Otherwise, use default.
    /// </summary>
    static readonly Application AppTrialOrDefault = Application.DraritixProducerControlForExcel;

    /// <summary>
    /// Application switch to consultant if existing. Otherwise, use default.
    /// </summary>
    static readonly Application AppConsultantOrDefault = Application.DraritixProducerControlForExcel;

    /// <summary>
    /// Application switch to freemium if existing. Otherwise, use default.
    /// </summary>
    static readonly Application AppFreemiumOrDefault = Application.DraritixProducerControlForExcel;

    /// <summary>
    /// Application switch to unpaid if existing. Otherwise, use default.
    /// </summary>
    static readonly Application AppUnpaidOrDefault = Application.DraritixProducerControlForExcel;

    /// <summary>
    /// Application switch to Public Data if existing. Otherwise, use default.
    /// </summary>
    static readonly Application AppOpendataOrDefault = Application.DraritixProducerQueryTool;

    /// <summary>
    /// Have access configured from the client IDs from our API client registration.
    /// </summary>
    static readonly Dictionary<string, Dictionary<Application, string>> _appClient = new Dictionary<string, Dictionary<Application, string>>
    {
        // *****************
        // *** The Netherlands

        {
            TopLevelNetherlands,
            new Dictionary<Application, string>
            {
                { Application.DraritixProducerControlForExcel, ClientIdNetherlands },
            }
        },

        // *****************
        // *** Belgium

        {
            TopLevelBelgium,
            new Dictionary<Application, string>
            {
                { Application.DraritixProducerControlForExcel, ClientIdBelgium }
            }
        },

        // *****************
        // *** Germany

        {
            TopLevelGermany,
            new Dictionary<Application, string>
            {
            }
        },

        // *****************
        // *** France

        {
            TopLevelFrance,
            new Dictionary<Application, string>
            {
            }
        },

        // *****************
        // *** Spain

        {
            TopLevelSpain,
            new Dictionary<Application, string>
            {
            }
        },

        // *****************
        // *** United Kingdom

        {
            TopLevelUnitedKingdom,
            new Dictionary<Application, string>
            {
            }
        },

        // *****************
        // *** United States of America

        {
            TopLevelUsa,
            new Dictionary<Application, string>
            {
            }
        },
    };

    /// <summary>
    /// Have access configured the partition codes to exclude since we manually determined that client IDs do not work with them.
    /// </summary>
    static readonly HashSet<string> UnsupportedPartitionCodes = new HashSet<string>
    {
      "1"
    };

    /// <summary>
    /// Tables which are available with a freemium license.
    /// </summary>
    static readonly HashSet<string> AllowedTableNamesFreemium = new HashSet<string>
    {
      "UploadXMLTopics"
    , "UploadXMLTopicFragments"
    , "BalanceLines"
    , "BalanceLinesProcessed"
    , "BalanceLinesPerPeriod"
    , "BalanceLinesPerPeriodCostAnalysis"
    , "BalanceLinesCostAnalysis"
    , "ReportingBalance"
    };

    /// <summary>
    /// Tables which are never accessible.
    /// </summary>
    static readonly HashSet<string> UnsupportedTableNames = new HashSet<string>
    {
      "Backups"
    , "BackupContents"
    , "MyBankAccounts"
    , "OAuthClients"
    , "RevokedOAuthPermission"
    , "PartnerKeys"
    };

    /// <summary>
    /// Tables which are available without authentication.
    /// </summary>
    static readonly HashSet<string> AvailableTableNamesWithoutAuthentication = new HashSet<string>
    {
      "UploadXMLTopics"
    , "UploadXMLTopicFragments"
    , "AllAdministrationCustomers"
    , "AllUserAdministrations"
    , "AllAdministrationClassifications"
    , "AllAdministrationAssignedTypes"
    , "AcceptQuotation"
    , "RejectQuotation"
    , "ReopenQuotation"
    , "ReviewQuotation"
    , "Documents"
    , "DocumentAttachments"
    , "DocumentAttachmentFiles"
    , "PrintQuotation"
    , "GetCurrentDivision"
    , "GetMostRecentlyUsedDivisions"
    , "SmartphoneMenu"
    , "SmartphoneRights"
    , "AccountDocuments"
    , "AccountDocumentsCount"
    , "OpportunityDocuments"
    , "OpportunityDocumentsCount"
    , "PreferredMailboxForOperation"
    };

    /// <summary>
    /// Get the translation key of the country for the top-level domain.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="tld">Top-Level Domain of target.</param>
    /// <returns>Translation key of the country.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(tld))]
    static string GetCountryTranslationKey(GlobalState owner, ExecutionOptions executionOptions, string tld)
    {
      // Null or empty input yields null, matching the NotNullIfNotNull contract.
      if (string.IsNullOrEmpty(tld))
        return null;

      // Only the seven domain constants of this class are accepted. Any other non-empty value
      // throws itgenerr197 instead of returning a key.
      switch (tld)
      {
        case EolLicenseConstraints.TopLevelNetherlands:
          return "fenladex_country_the_netherlands";
        case EolLicenseConstraints.TopLevelBelgium:
          return "fenladex_country_belgium";
        case EolLicenseConstraints.TopLevelGermany:
          return "fenladex_country_germany";
        case EolLicenseConstraints.TopLevelFrance:
          return "fenladex_country_france";
        case EolLicenseConstraints.TopLevelSpain:
          return "fenladex_country_spain";
        case EolLicenseConstraints.TopLevelUnitedKingdom:
          return "fenladex_country_united_kingdom";
        case EolLicenseConstraints.TopLevelUsa:
          return "fenladex_country_united_states";
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenerr197", $"Unsupported top-level domain '{tld}'.");
      }
    }

    /// <summary>
    /// Extract top-level domain.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="url">Have access configured to the URL.</param>
    /// <returns>Top-Level Domain outcome.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(url))]
    internal static string GetTopLevelDomain(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
      if (string.IsNullOrEmpty(url))
        return null;

      // The Uri constructor throws UriFormatException for a relative or malformed URL, and this
      // method does not catch it.
      string host = new Uri(url).Host;

      return host.Substring(host.LastIndexOf('.') + 1);
    }

    /// <summary>
    /// Get the URL for the initial authentication.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="manager">Actual provider for certain provider interactions.</param>
    /// <param name="apiUrl">Full API URL.</param>
    /// <returns>Outcome.</returns>
    public static string GetOAuthAuthUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl)
    {
      // This call sits outside the try, so a malformed URL propagates without the domain
      // annotation below. A null or empty apiUrl gives a null domain, which the switch sends to
      // the default branch and itgenerr009.
      string tld = GetTopLevelDomain(owner, executionOptions, apiUrl);

      try
      {
        // Each country requires the same module as for the token URL. Unlike GetOAuthTokenUrl,
        // this method does not itself check the last licence validation result.
        switch (tld)
        {
          // Each refused country has its own error code, from itgenerr088 for the Netherlands to
          // itgenerr094 for France, so a refusal identifies the country without relying on the
          // translated text.
          case TopLevelNetherlands:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryNlExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/auth";
            throw new ValidationException(owner, executionOptions, "itgenerr088",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_the_netherlands")
                                                                     ),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country")
              );
          case TopLevelBelgium:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryBeExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/auth";
            throw new ValidationException(owner, executionOptions, "itgenerr089",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_belgium")
                                                                     ),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country")
              );
          case TopLevelGermany:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryDeExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/auth";
            throw new ValidationException(owner, executionOptions, "itgenerr090",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_germany")
                                                                     ),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country")
              );
          case TopLevelSpain:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryEsExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/auth";
            throw new ValidationException(owner, executionOptions, "itgenerr091",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_spain")
                                                                     ),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country")
              );
          case TopLevelUnitedKingdom:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryGbExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/auth";
            throw new ValidationException(owner, executionOptions, "itgenerr092",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_great_britain")
                                                                     ),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country")
              );
          case TopLevelUsa:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryUsExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/auth";
            throw new ValidationException(owner, executionOptions, "itgenerr093",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_united_states")
                                                                     ),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country")
              );
          case TopLevelFrance:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryFrExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/auth";
            throw new ValidationException(owner, executionOptions, "itgenerr094",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_france")
                                                                     ),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country")
              );
          default:
            throw new ValidationException(owner, executionOptions, "itgenerr009",
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_determine_config_oauth_tld")
            );
        }
      }
      catch (Exception ex)
      {
        // Only the domain is attached here, and the bare throw keeps the original stack trace.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-oauthbaseurl-tld", tld);
        throw;
      }
    }


    /// <summary>
    /// Get the URL for the OAUTH token acquisition.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="manager">Actual provider for certain provider interactions.</param>
    /// <param name="apiUrl">Full API URL.</param>
    /// <returns>Outcome.</returns>
    public static string GetOAuthTokenUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl)
    {
      try
      {
        // A missing validation result counts as invalid. No token URL is handed out until the
        // licence has been validated successfully, whatever the country modules say.
        if (!(LicenseUtility.GetLastValidationResult(owner, executionOptions)?.IsValid ?? false))
          throw new DraritixSystemException(owner, executionOptions, "itgenerr195",
                                             "The license is not configured.");

        string tld = GetTopLevelDomain(owner, executionOptions, apiUrl);

        // A null or empty apiUrl gives a null domain, which falls through to the default branch
        // and itgenerr199. Each known country needs its own country module, and a refusal carries
        // the licence contract code.
        switch (tld)
        {
          case TopLevelNetherlands:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryNlExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/token";
            throw new ValidationException(owner, executionOptions, "itgenerr095",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_the_netherlands")),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
                                          null,
                                          LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
              );
          case TopLevelBelgium:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryBeExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/token";
            throw new ValidationException(owner, executionOptions, "itgenerr096",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_belgium")),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
                                          null,
                                          LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
              );
          case TopLevelGermany:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryDeExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/token";
            throw new ValidationException(owner, executionOptions, "itgenerr097",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_germany")),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
                                          null,
                                          LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
              );
          case TopLevelSpain:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryEsExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/token";
            throw new ValidationException(owner, executionOptions, "itgenerr098",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_spain")),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
                                          null,
                                          LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
              );
          case TopLevelFrance:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryFrExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/token";
            throw new ValidationException(owner, executionOptions, "itgenerr099",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_france")),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
                                          null,
                                          LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
              );
          case TopLevelUnitedKingdom:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryGbExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/token";
            throw new ValidationException(owner, executionOptions, "itgenerr100",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_great_britain")),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
                                          null,
                                          LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
              );
          case TopLevelUsa:
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryUsExactOnline"))
              return GetApiUrl(owner, executionOptions, tld) + "/api/oauth2/token";
            throw new ValidationException(owner, executionOptions, "itgenerr101",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                                                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_united_states")),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
                                          null,
                                          LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
              );
          case "xxx":
            throw new ValidationException
            (owner, executionOptions, "itgenerr040",
             StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"),
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_france")),
             Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
             null,
             LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode
            );
          default:
            throw new ValidationException(owner, executionOptions, "itgenerr199",
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_determine_config_oauth_tld")
            );
        }
      }
      catch (Exception ex)
      {
        // Licence properties are added to every exception leaving this method. That includes
        // UriFormatException from GetTopLevelDomain, which in this method sits inside the try.
        LicenseUtility.AddLicensePropertiesToException(owner, executionOptions, ex);

        throw;
      }
    }

    /// <summary>
    /// Get the URL for the initial authentication.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="manager">Actual provider for certain provider interactions.</param>
    /// <param name="apiUrl">Full API URL.</param>
    /// <param name="application">Application.</param>
    /// <param name="correctApplication">Correct application from freemium to consultant if relevant.</param>
    /// <param name="clientId">Client ID the user will be authenticating for.</param>
    /// <returns>Outcome.</returns>
    public static string GetOAuthRedirectUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl, Application application, bool correctApplication, string clientId = null)
    {
      Application applicationOriginal = application;

      string redirectUrl;

      string tld = GetTopLevelDomain(owner, executionOptions, apiUrl);

      // The correction only shows up in the trace line. The returned address is the same for every
      // application and domain.
      if (correctApplication)
        application = CorrectApplication(owner, executionOptions, application);

      redirectUrl = $@"https://clientredirect.draritix.com";

      DraritixTrace.WriteLine(owner, executionOptions, $@"The redirect URL of the application '{applicationOriginal}' for top-level domain '{tld}' is '{HttpHelper.AnonymizeUrl(owner, executionOptions, redirectUrl)}' based upon the rewritten application '{application}'", "itgenexl165");

      return redirectUrl;
    }

    /// <summary>
    /// Correct application from freemium to consultant if relevant.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="applicationOriginal">Original application.</param>
    /// <returns>Corrected application.</returns>
    static Application CorrectApplication(GlobalState owner, ExecutionOptions executionOptions, Application applicationOriginal)
    {
      Application application = applicationOriginal;

      LicenseInfo info = LicenseUtility.GetLicenseInfo(owner, executionOptions);

      // The order sets precedence. The consultant module wins over the trial, freemium, unpaid and
      // open-data flags, which are then tested in that order, so a licence with several flags gets
      // the first match. When the licence info is null, none of the flags match, and only the
      // application list below can rewrite the application.
      if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant"))
      {
        application = AppConsultantOrDefault;
        DraritixTrace.WriteLine(owner, executionOptions, $@"License is for consultant purposes. Use '{application}'.", "itgenexl166");
      }
      else if (info?.IsTrialLicense == true)
      {
        application = AppTrialOrDefault;
        DraritixTrace.WriteLine(owner, executionOptions, $@"License is for trial purposes. Use '{application}'.", "itgenexl167");
      }
      else if (info?.IsFreemiumLicense == true)
      {
        application = AppFreemiumOrDefault;
        DraritixTrace.WriteLine(owner, executionOptions, $@"License is for freemium purposes. Use '{application}'.", "itgenexl168");
      }
      else if (info?.IsUnpaidLicense == true)
      {
        application = AppUnpaidOrDefault;
        DraritixTrace.WriteLine(owner, executionOptions, $@"License is for unpaid purposes. Use '{application}'.", "itgenexl169");
      }
      else if (info?.IsOpenDataLicense == true)
      {
        application = AppOpendataOrDefault;
        DraritixTrace.WriteLine(owner, executionOptions, $@"License is for Public Data purposes. Use '{application}'.", "itgenexl170");
      }
      else if (application == Application.DraritixProducerQueryTool
               || application == Application.DraritixBridgeOnline
               || application == Application.DraritixBridgeForPowerBi
               || application == Application.DraritixBusinessApp
               || application == Application.DraritixBusinessDrive
               || application == Application.DraritixBusinessForOutlook
               || application == Application.DraritixBusinessServer
               || application == Application.DraritixProducerCompositionForPowerPoint
               || application == Application.DraritixProducerCompositionForWord
               || application == Application.DraritixProducerControlForExcel
               || application == Application.DraritixProducerDataLoader
               || application == Application.DraritixProducerRuntime
               || application == Application.DraritixUniversalSqlServer

              )
      {
        // Every listed application is collapsed to the Excel application, including the Excel
        // application itself. All of them therefore share its entries in _appClient.
        application = Application.DraritixProducerControlForExcel;
        DraritixTrace.WriteLine(owner, executionOptions, $@"License is for Draritix Office element '{application}'. Use '{application}'.", "itgenexl171");
      }
      else
      {
        // Any application outside the list is returned as given.
        DraritixTrace.WriteLine(owner, executionOptions, $@"License is for production purposes. Use '{application}'.", "itgenexl172");
      }

      return (application);
    }

    /// <summary>
    /// Get the OAuth client ID for the Exact Online environment based upon the top-level domain.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="sqlExecutionStep">SQL execution step in case we need to execute API statements.</param>
    /// <param name="manager">Actual provider for certain provider interactions.</param>
    /// <param name="apiUrl">Full API URL.</param>
    /// <param name="applicationInput">Application for which to retrieve the client ID.</param>
    /// <param name="correctApplication">Correct application from freemium to consultant if relevant.</param>
    /// <param name="providerAlias">Alias or connection name under which the provider is configured for information exchange.</param>
    /// <returns>Client ID.</returns>
    public static string GetClientId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string apiUrl, Application applicationInput, bool correctApplication, string providerAlias)
    {
      // This check comes before the brand shortcut, so a null manager fails even where the manager
      // would not be used.
      if (manager == null)
        throw new DraritixSystemException(owner, executionOptions, "itgenexl110",
                                           "Connection manager is missing.");

      Application applicationOriginal = applicationInput;

      // For the Zenlalix brand, a single fixed client ID is returned before any domain lookup,
      // licence check or exception annotation. For that brand the URL's domain does not matter.
      if (ProductBrand.GetApplicationBrand(owner, executionOptions) == ProductBrand.Zenlalix)
        return "YOUR-BRAND-CLIENT-ID";

      string tld = null;

      Application application;

      // The correction runs outside the try block so that the rewritten application is already
      // known when the catch annotates an exception. An exception from the correction itself is
      // not annotated.
      if (correctApplication)
        application = CorrectApplication(owner, executionOptions, applicationOriginal);
      else
        application = applicationOriginal;


      try
      {
        tld = GetTopLevelDomain(owner, executionOptions, apiUrl);

        // These calls run before the licence checks, so their exceptions are annotated by the
        // catch below as well.
        string draretro = DraretroUtility.GetDraretro(owner, executionOptions);
        IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

        // Consultant and OEM licences never receive a client ID from here; they always end in
        // itgenexl053, whose message names the original application and the country. The country
        // key comes from GetCountryTranslationKey, which throws itgenerr197 for a domain outside
        // the seven known ones.
        if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant")
            || LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeOem"))
        {
          string tldMessageKey = GetCountryTranslationKey(owner, executionOptions, tld);

          throw new ValidationException
            (owner, executionOptions, "itgenexl053",
             StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl053b_user_message_par2"),
                                        applicationOriginal,
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, tldMessageKey)
                                       ),
             Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl053_hint"),
             null,
             providerAlias
            );
        }


        // This check runs only after the consultant and OEM refusal, so for those licences an
        // empty domain has already reached GetCountryTranslationKey.
        if (string.IsNullOrEmpty(tld))
          throw new DraritixSystemException(owner, executionOptions, "itgenexl043",
                                             "The top level domain of the URL '" + apiUrl + "' could not be determined.");

        // A known domain without an entry for the application gives itgenexl001, and an unknown
        // domain gives itgenexl008. Worked: "de" is in the table with no entries, so every
        // application fails there with itgenexl001. "nl" with the Excel application returns the
        // Netherlands client ID.
        if (_appClient.TryGetValue(tld, out Dictionary<Application, string> clients))
        {
          if (clients.TryGetValue(application, out string client))
          {
            // An empty or non-ASCII client ID from the table is raised as a system error and never
            // returned.
            if (string.IsNullOrEmpty(client))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenexl037",
                                                 "The client ID has an invalid format. It has no value.");
            }

            if (!DataUtility.IsASCII(owner, executionOptions, client))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenexl038",
                                                 "The client ID has an invalid format. It contains non-ASCII characters.");
            }

            return client;
          }

          throw new ValidationException(owner, executionOptions, "itgenexl001",
                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_app_unsupported_par2"),
                                                                   applicationOriginal,
                                                                   tld
                                                                  ),
                                        null,
                                        null,
                                        tld);
        }

        if (tld == "xxx")
        {
          throw new ValidationException
          (owner, executionOptions, "itgenerr037",
           StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_yet_supported_with_par1"),
                                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_spain")),
           Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"),
           null,
           tld);
        }

        throw new ValidationException(owner, executionOptions, "itgenexl008",
                                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_determine_config_tld"),
                                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl008_hint"),
                                      null,
                                      tld
        );
      }
      catch (Exception ex)
      {
        // Every exception leaving the method gets the domain, the alias and both application
        // values attached. The bare throw keeps the original stack trace. The domain is still null
        // when GetTopLevelDomain itself failed.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-tld", tld);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-provider-alias", providerAlias);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-application-original", applicationOriginal?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-application-rewritten", application?.ToString());

        throw;
      }
    }

    /// <summary>
    /// Get the OAuth client secret for the Exact Online environment based upon the client ID.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="manager">Actual provider for certain provider interactions.</param>
    /// <param name="apiUrl">Full API URL.</param>
    /// <param name="application">Application for which to retrieve the client ID.</param>
    /// <param name="clientId">Client ID for which to get the client secret.</param>
    /// <returns>Client Secret.</returns>
    public static string GetClientSecret(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl, Application application, string clientId)
    {
      // The secret depends on the client ID alone. Any ID other than the Netherlands or Belgium
      // one gives null. The client ID constants must stay distinct, because equal case labels
      // would not compile.
      switch (clientId)
      {
        case ClientIdBelgium:
          return ClientSecretBelgium;
        case ClientIdNetherlands:
          return ClientSecretNetherlands;
        default:
          return null;
      }
    }

    /// <summary>
    /// Wether table API access should be validated.
    /// Licensing takes care of the rights you have against Exact Online. The goal is to include
    /// OData and REST functionalities in the right packages. There are to consideration whether
    /// we add a constraint for table access in the table metadata.  
    /// 
    /// - Keep the packages as complete as possible. Also add unnessary constraints.
    /// - Intentional incompletness to steer users to higher editions.
    /// 
    /// </summary>
    internal static bool ValidateTableAccess()
    {
      // Always true, so callers that consult this always apply the table checks.
      return true;
    }

    /// <summary>
    /// Whether the table is accessible.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="application">Application for which the rights are being determined.</param>
    /// <param name="apiUrl">Full API URL.</param>
    /// <param name="objectDefinition">Definition of the table.</param>
    /// <returns>Accessible.</returns>
    internal static bool IsTableAccessible(GlobalState owner, ExecutionOptions executionOptions, Application application, string apiUrl, ObjectDefinition objectDefinition)
    {
      // The unsupported list uses the HashSet's default, case-sensitive comparer, whereas the list
      // below is matched ignoring case. objectDefinition must not be null.
      if (UnsupportedTableNames.Contains(objectDefinition.TableName))
        return false;

      // For the Zenlalix brand, tables reachable without authentication are reported as
      // inaccessible. Every other brand gets every table except the unsupported ones.
      if (ProductBrand.GetApplicationBrand(owner, executionOptions) == ProductBrand.Zenlalix)
        return !AvailableTableNamesWithoutAuthentication.Contains(objectDefinition.TableName, StringComparer.OrdinalIgnoreCase);

      return true;
    }

    /// <summary>
    /// THe partition is for sure available (since it can be enumerated).
    /// Yet, may may have insufficient rights for certain partitions.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="manager">Actual provider for certain provider interactions.</param>
    /// <param name="application">Application for which the rights are being determined.</param>
    /// <param name="containerApi">API URL of the data container.</param>
    /// <param name="partition">Partition of the data container.</param>
    /// <param name="principalInstanceGuid">GUID of the principal instance, i.e. the login.</param>
    /// <param name="writable">Write access allowed?</param>
    /// <returns>Accessible.</returns>
    internal static bool IsPartitionAccessible(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, Application application, string containerApi, Partition partition, Guid? principalInstanceGuid, out bool writable)
    {
      // Partition codes are compared ignoring case through a linear LINQ scan rather than the
      // set's own lookup. Writable is set to false on this refusal.
      if (UnsupportedPartitionCodes.Contains(partition.Code, StringComparer.OrdinalIgnoreCase))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $@"Partition '{partition.Code}' is not accessible for data container '{containerApi}' and application '{application}'.", "itgenexl173");

        writable = false;
        return false;
      }

      // The subscription check sets writable on every path, so its value passes straight through
      // to the caller.
      if (!IsPartitionAccessibleForSubscription(owner, executionOptions, application, containerApi, partition, principalInstanceGuid, out writable))
        return false;

      return true;
    }

    /// <summary>
    /// Counter and timestamp are static, so all connections and both warnings in
    /// IsPartitionAccessibleForSubscription share them. The timestamp only moves when a warning is
    /// actually written, so the 60 seconds count from the last logged line, not from the last
    /// refusal.
    /// </summary>
    static int nmbrReadWriteLimitedIndependentCompany = 0;
    static DateTime dtReadWriteLimitedIndependentCompany = DateTime.UtcNow;
    static int nmbrLimitReadWriteLimitedIndependentCompany = 50;

    /// <summary>
    /// Whether the partition is accessible given the subscription of an accountant.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="application">Application for which the rights are being determined.</param>
    /// <param name="apiUrl">API URL of the data container.</param>
    /// <param name="partition">Partition of the data container.</param>
    /// <param name="principalInstanceGuid">GUID of the principal instance, i.e. the login.</param>
    /// <param name="writable">Write access allowed?</param>
    /// <returns>Accessible.</returns>
    internal static bool IsPartitionAccessibleForSubscription(GlobalState owner, ExecutionOptions executionOptions, Application application, string apiUrl, Partition partition, Guid? principalInstanceGuid, out bool writable)
    {
      // Licences without the accountant subscription module are not restricted here; every
      // partition is accessible and writable.
      if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlineSubscriptionAccountant"))
      {
        // An accountant subscription with neither the read module nor the read-write module gets
        // no access at all to a partition whose owner company differs from the login. Partitions
        // of the login's own company skip both checks and end up writable.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeAccountantReadAccessAssociatedIndependentCompany") && !LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeAccountantReadWriteAccessAssociatedIndependentCompany"))
        {
          if (partition.OwnerCompanyGuid != principalInstanceGuid)
          {
            // Throttle for the warning below. A warning is written only while the counter is at
            // most the limit, so with a limit of 50 the first 51 refused partitions are logged.
            // After that nothing is logged until more than 60 seconds have passed since the last
            // logged warning. At that point the counter is reset to 0 and the next call logs
            // again. The call that does the reset logs nothing itself, but it still refuses
            // access.
            if (nmbrReadWriteLimitedIndependentCompany > nmbrLimitReadWriteLimitedIndependentCompany)
            {
              // We may have floods since the get table rights daemon asks the information for many environments.

              if ((DateTime.UtcNow - dtReadWriteLimitedIndependentCompany).TotalSeconds > 60)
                nmbrReadWriteLimitedIndependentCompany = 0;
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $@"Partition '{partition.Code}' is not accessible for data container '{apiUrl}' and application '{application}' since the subscription does not include any access to data of independent companies by an accountant.", "itgenexl174", LoggingLevel.Warning);
              nmbrReadWriteLimitedIndependentCompany++;
              dtReadWriteLimitedIndependentCompany = DateTime.UtcNow;
            }

            writable = false;
            return false;
          }
        }

        // This is reached with the read module, the read-write module, or both. Only the
        // read-write module makes another company's partition writable. Worked: with the read
        // module only and a different owner, the method returns true with writable false.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeAccountantReadWriteAccessAssociatedIndependentCompany"))
        {
          if (partition.OwnerCompanyGuid != principalInstanceGuid)
          {
            // Same throttle and same counter as the no-access warning above, so both warnings
            // together share one budget of 51 lines per burst.
            if (nmbrReadWriteLimitedIndependentCompany > nmbrLimitReadWriteLimitedIndependentCompany)
            {
              // We may have floods since the get table rights daemon asks the information for many environments.

              if ((DateTime.UtcNow - dtReadWriteLimitedIndependentCompany).TotalSeconds > 60)
                nmbrReadWriteLimitedIndependentCompany = 0;
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $@"Partition '{partition.Code}' is READ-ONLY accessible for data container '{apiUrl}' and application '{application}' since the subscription does not include write access to data of independent companies by an accountant.", "itgenexl175", LoggingLevel.Warning);
              nmbrReadWriteLimitedIndependentCompany++;
              dtReadWriteLimitedIndependentCompany = DateTime.UtcNow;
            }

            writable = false;
            return true;
          }
        }
      }

      writable = true;
      return true;
    }

    /// <summary>
    /// Split the Exact Online API for the top level domain, since will cause problems in client locations.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="url">URL for which to split.</param>
    /// <returns>Too-level domain info.</returns>
    internal static (string url, string tld) SplitApiUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
      if (string.IsNullOrEmpty(url))
        return (null, null);

      // Any URL that starts with the common start.exactonline prefix returns that prefix with a
      // null domain. Every other URL, and null or empty input, returns two nulls. The domain part
      // is never filled in here.
      if (url.StartsWith("https://start.exactonline."))
        return ("https://start.exactonline.", null);

      return (null, null);
    }

    /// <summary>
    /// Get the URL to access based upon the tld.
    /// </summary>
    /// <param name="owner">Global state for information exchange of re-usable code.</param>
    /// <param name="executionOptions">Options for execution of statements.</param>
    /// <param name="country">TLD or Country.</param>
    /// <returns>Country specific URL.</returns>
    public static string GetApiUrl(GlobalState owner, ExecutionOptions executionOptions, string country)
    {
      if (country == EolLicenseConstraints.TopLevelUnitedKingdom)
        return "https://start.exactonline.co." + country;

      return StartExactOnlineUrl + "." + country;
    }

    /// <summary>
    /// The API URL of the Exact Online country of <paramref name="apiUrl"/> when the licence in force permits that
    /// country (its module Country..ExactOnline, as GetOAuthAuthUrl and GetOAuthTokenUrl check it); null when it does
    /// not, or for a domain outside the seven known ones. Written from its caller (the combined provider's redirect
    /// URL); the licence system in the build validates no key, so here it is null.
    /// </summary>
    internal static string GetPermittedProductKey(GlobalState owner, ExecutionOptions executionOptions, string apiUrl)
    {
      string tld = GetTopLevelDomain(owner, executionOptions, apiUrl);

      string module = tld switch
      {
        TopLevelNetherlands => "CountryNlExactOnline",
        TopLevelBelgium => "CountryBeExactOnline",
        TopLevelGermany => "CountryDeExactOnline",
        TopLevelSpain => "CountryEsExactOnline",
        TopLevelFrance => "CountryFrExactOnline",
        // The "uk" domain is licensed through the "Gb" module.
        TopLevelUnitedKingdom => "CountryGbExactOnline",
        TopLevelUsa => "CountryUsExactOnline",
        _ => null
      };

      return module != null && LicenseUtility.IsModuleLicensed(owner, executionOptions, module) ? GetApiUrl(owner, executionOptions, tld) : null;
    }

    /// <summary>
    /// The area (the API URL of the Exact Online country) to which the application is limited in the environment of
    /// <paramref name="apiUrl"/>: the country the licence permits (<see cref="GetPermittedProductKey"/>); null without
    /// one. Written from its caller (the combined provider's OAuth application URL).
    /// </summary>
    internal static string GetEnvAppLimitedArea(GlobalState owner, ExecutionOptions executionOptions, string apiUrl)
      => GetPermittedProductKey(owner, executionOptions, apiUrl);
  }
}
