/*
 * Decides, from the host of a service API URL and the license flags in SoftLicenseValidation,
 * which OAuth endpoints, redirect URL and client ID a connection gets, and which tables and
 * partitions it may read. Most entry points first reduce the URL to its last host label with
 * GetTopLevelDomain. They then pick a per-country switch branch or dictionary entry keyed by the
 * TopLevel constants, and GetApiUrl rebuilds the base URL from that label. RewriteApplication maps
 * the caller's application onto a substitute chosen by license type before the client ID lookup.
 * Static fields shared across calls throttle the partition-denial traces and make the
 * development-workstation trace appear once.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// License constraints for Exact Online.
/// </summary>
public class EolLicenseConstraints
{
  /// <summary>
  /// Each constant is the last label of a service host. They serve both as keys of
  /// ApplicationApiClientCodes and as case labels in the OAuth and country switches, so adding a
  /// country means touching each of those places.
  /// </summary>
  public const string TopLevelNetherlands = "nl";
  public const string TopLevelBelgium = "be";
  public const string TopLevelGermany = "de";
  public const string TopLevelSpain = "es";
  public const string TopLevelFrance = "fr";
  /// <summary>
  /// GetApiUrl inserts ".co." before this label, so the rebuilt host ends in ".co.uk" and
  /// GetTopLevelDomain maps it back to "uk".
  /// </summary>
  public const string TopLevelUnitedKingdom = "uk";
  public const string TopLevelUsa = "com";

  /// <summary>
  /// Kept without a trailing dot; GetApiUrl and GetOAuthDependentTopLevelDomainLiveUrl append the
  /// dot and any country label themselves.
  /// </summary>
  public const string StartExactOnlineUrl = "https://start.exactonline";

  /// <summary>
  /// Returned by GetClientId through ApplicationApiClientCodes, which rejects an entry that is
  /// empty or not pure ASCII.
  /// </summary>
  private const string ClientIdNetherlands = "YOUR-EXACT-ONLINE-CLIENT-ID-NL";
  private const string ClientIdBelgium = "YOUR-EXACT-ONLINE-CLIENT-ID-BE";
  /// <summary>
  /// GetClientId returns this for the ProductBrand.Zenlalix brand once the manager check has
  /// passed, ahead of the license, network and domain checks.
  /// </summary>
  private const string ZenlalixClientId = "YOUR-EXACT-ONLINE-CLIENT-ID-ZENLALIX";

  /// <summary>
  /// GetOAuthRedirectUrl returns this value for every application and country.
  /// </summary>
  private const string RedirectUrl = "https://exactonlineclientredirect.example";

  /// <summary>
  /// Substitute RewriteApplication picks for a trial license. LegacyBusinessAppApplication serves
  /// consultant licenses, LegacyFremiumApplication freemium, LegacyUnpaidApplication unpaid and
  /// LegacyPublicDataApplication public-data licenses.
  /// </summary>
  private static readonly Application LegacyExcelApplication = Application.DraritixProducerControlForExcel;

  private static readonly Application LegacyBusinessAppApplication = Application.DraritixProducerControlForExcel;

  private static readonly Application LegacyFremiumApplication = Application.DraritixProducerControlForExcel;

  private static readonly Application LegacyUnpaidApplication = Application.DraritixProducerControlForExcel;

  private static readonly Application LegacyPublicDataApplication = Application.DraritixProducerQueryTool;

  #region Exact Online client codes

  /// <summary>
  /// Client IDs keyed first by country label, then by the application after any rewrite.
  /// GetClientId has three outcomes here: a missing label gives itgenexl008, a present label
  /// without the application gives itgenexl001, and a hit returns the ID. Only nl and be hold an
  /// entry; the other inner maps are empty, so a "de" URL ends in itgenexl001 for any application.
  /// </summary>
  private static readonly Dictionary<string, Dictionary<Application, string>> ApplicationApiClientCodes = new Dictionary<string, Dictionary<Application, string>>
  {
    {
      TopLevelNetherlands,
      new Dictionary<Application, string>
        {
            { Application.DraritixProducerControlForExcel, ClientIdNetherlands }
        }
    },
    {
      TopLevelBelgium,
      new Dictionary<Application, string>
        {
            { Application.DraritixProducerControlForExcel, ClientIdBelgium }
        }
    },


    {
      TopLevelGermany,
      new Dictionary<Application, string>
      {
      }
    },

    {
      TopLevelFrance,
      new Dictionary<Application, string>
      {
      }
    },

    {
      TopLevelSpain,
      new Dictionary<Application, string>
      {
      }
    },

    {
      TopLevelUnitedKingdom,
      new Dictionary<Application, string>
      {
      }
    },

    {
      TopLevelUsa,
      new Dictionary<Application, string>
      {
      }
    }
  };
  #endregion

  #region Partitions
  /// <summary>
  /// Partition codes IsPartitionAccessible refuses outright, compared ignoring case, before any
  /// license check is made.
  /// </summary>
  private static readonly HashSet<string> UnsupportedPartitions = new HashSet<string>
  {
        "1"
  };
  #endregion

  #region Tables
  private static readonly HashSet<string> UnsupportedTablesForFreemium = new HashSet<string>
  {
    "UploadXMLTopics",
    "UploadXMLTopicFragments",
    "BalanceLines",
    "BalanceLinesProcessed",
    "BalanceLinesPerPeriod",
    "BalanceLinesPerPeriodCostAnalysis",
    "BalanceLinesCostAnalysis",
    "ReportingBalance"
  };

  /// <summary>
  /// Tables IsTableAccessible refuses for every brand and license unless it runs on a development
  /// workstation; names are matched with the set's own comparer.
  /// </summary>
  private static readonly HashSet<string> UnsupportedTablesAll = new HashSet<string>
  {
    "Backups",
    "BackupContents",
    "MyBankAccounts",
    "OAuthClients",
    "RevokedOAuthPermission",
    "PartnerKeys"
  };

  /// <summary>
  /// Extra tables refused only when ProductBrand.ApplicationBrand is Zenlalix; IsTableAccessible
  /// compares these names ignoring case.
  /// </summary>
  private static readonly HashSet<string> UnsupportedZenlalixTables = new HashSet<string>
  {
    "UploadXMLTopics",
    "UploadXMLTopicFragments",
    "AllAdministrationCustomers",
    "AllUserAdministrations",
    "AllAdministrationClassifications",
    "AllAdministrationAssignedTypes",
    "AcceptQuotation",
    "RejectQuotation",
    "ReopenQuotation",
    "ReviewQuotation",
    "Documents",
    "DocumentAttachments",
    "DocumentAttachmentFiles",
    "PrintQuotation",
    "GetCurrentDivision",
    "GetMostRecentlyUsedDivisions",
    "SmartphoneMenu",
    "SmartphoneRights",
    "AccountDocuments",
    "AccountDocumentsCount",
    "OpportunityDocuments",
    "OpportunityDocumentsCount",
    "PreferredMailboxForOperation"
  };
  #endregion

  /// <summary>
  /// Applications that may not retrieve a client ID for a regular license outside the internal network.
  /// </summary>
  private static readonly HashSet<KnownApplication> ApplicationsRestrictedOutsideNetwork = new HashSet<KnownApplication>
  {
    (KnownApplication)0,
    (KnownApplication)1,
    (KnownApplication)2,
    (KnownApplication)3,
    (KnownApplication)4,
    (KnownApplication)5,
    (KnownApplication)10,
    (KnownApplication)11,
    (KnownApplication)12,
    (KnownApplication)13,
    (KnownApplication)15,
    (KnownApplication)16,
    (KnownApplication)18,
    (KnownApplication)19,
    (KnownApplication)24,
    (KnownApplication)28,
    (KnownApplication)33
  };

  /// <summary>
  /// Set after the first development-workstation trace in IsTableAccessible so that message is
  /// written once rather than for every table checked; it is static and nothing here resets it.
  /// </summary>
  private static bool _alreadyLoggedTablesNotAllowedInFreeFullVersionTrace = false;

  /// <summary>
  /// Every user message and hint built in this class resolves its translation key through
  /// Helpers.Translations here.
  /// </summary>
  private static string Translate(GlobalState owner, ExecutionOptions executionOptions, string key)
  {
    ITranslator translator = Helpers.Translations;

    return translator.GetTranslationOfKey(owner, executionOptions, key);
  }

  /// <summary>
  /// Translation key of the country belonging to the top level domain.
  /// </summary>
  private static string GetCountryTranslationKey(GlobalState owner, ExecutionOptions executionOptions, string topLevelDomain)
  {
    // A null or empty label gives a null key rather than an exception.
    if (string.IsNullOrEmpty(topLevelDomain))
    {
      return null;
    }

    switch (topLevelDomain)
    {
      case TopLevelNetherlands:
        return "fenladex_country_the_netherlands";
      case TopLevelBelgium:
        return "fenladex_country_belgium";
      case TopLevelGermany:
        return "fenladex_country_germany";
      case TopLevelFrance:
        return "fenladex_country_france";
      case TopLevelSpain:
        return "fenladex_country_spain";
      case TopLevelUnitedKingdom:
        return "fenladex_country_united_kingdom";
      case TopLevelUsa:
        return "fenladex_country_united_states";
      // Unknown labels also yield null, and GetClientId passes that null on to Translate
      // unchanged.
      default:
        return null;
    }
  }

  /// <summary>
  /// Determines the top level domain of the URL.
  /// </summary>
  [return: NotNullIfNotNull("url")]
  internal static string GetTopLevelDomain(GlobalState owner, ExecutionOptions executionOptions, string url)
  {
    // Null or empty input returns null, as the NotNullIfNotNull attribute tells callers; any other
    // value must parse as an absolute URI, otherwise the Uri constructor throws.
    if (string.IsNullOrEmpty(url))
    {
      return null;
    }

    string host = new Uri(url).Host;

    // Keeps the text after the last dot of the host, so a host ending in ".co.uk" yields "uk" and
    // one ending in ".nl" yields "nl". A host with no dot gives LastIndexOf -1, the +1 makes the
    // substring start at 0, and the whole host comes back.
    return host.Substring(host.LastIndexOf('.') + 1);
  }

  private static ValidationException CreateCountryNotSupportedException(GlobalState owner, ExecutionOptions executionOptions, string errorCode, string countryTranslationKey)
  {
    // The message fills the par1 template with the translated country name; the second text is the
    // hint to use a supported country.
    return new ValidationException(owner, executionOptions, errorCode, StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_product_not_supported_with_par1"), Translate(owner, executionOptions, countryTranslationKey)), Translate(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
  }

  private static string GetCountryOAuthUrl(GlobalState owner, ExecutionOptions executionOptions, string topLevelDomain, bool allowed, string path, string errorCode, string countryTranslationKey)
  {
    // Example: for "be" with the Belgium flag set, the result is GetApiUrl's base for "be"
    // followed by the path, such as "/api/oauth2/auth". With the flag clear, the country exception
    // is thrown with the caller's own error code instead.
    if (allowed)
    {
      return GetApiUrl(owner, executionOptions, topLevelDomain) + path;
    }

    throw CreateCountryNotSupportedException(owner, executionOptions, errorCode, countryTranslationKey);
  }

  private static ValidationException CreateOAuthTopLevelDomainException(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new ValidationException(owner, executionOptions, "itgenerr009", Translate(owner, executionOptions, "fenladex_eol_determine_config_oauth_tld"));
  }

  /// <summary>
  /// Builds the OAuth authorization endpoint for the country named by the host of apiUrl, provided
  /// the license allows that country. Each branch passes its own error code, so a refusal shows
  /// which country and which endpoint failed.
  /// </summary>
  public static string GetOAuthAuthUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl)
  {
    const string path = "/api/oauth2/auth";

    // Called outside the try, so a URI parse failure propagates without the label being attached
    // by the catch below.
    string topLevelDomain = GetTopLevelDomain(owner, executionOptions, apiUrl);

    try
    {
      // A null label, from an empty apiUrl, falls through to default like any label without a
      // case, giving itgenerr009.
      switch (topLevelDomain)
      {
        case TopLevelNetherlands:
          return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryNlExactOnline, path, "itgenerr088", "fenladex_exact_online_the_netherlands");
        case TopLevelBelgium:
          return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryBeExactOnline, path, "itgenerr089", "fenladex_exact_online_belgium");
        case TopLevelGermany:
          return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryDeExactOnline, path, "itgenerr090", "fenladex_exact_online_germany");
        case TopLevelSpain:
          return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryEsExactOnline, path, "itgenerr091", "fenladex_exact_online_spain");
        case TopLevelUnitedKingdom:
          return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryGbExactOnline, path, "itgenerr092", "fenladex_exact_online_great_britain");
        case TopLevelUsa:
          return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryUsExactOnline, path, "itgenerr093", "fenladex_exact_online_united_states");
        case TopLevelFrance:
          return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryFrExactOnline, path, "itgenerr094", "fenladex_exact_online_france");
        case "xxx":
          throw CreateCountryNotSupportedException(owner, executionOptions, "itgenerr038", "fenladex_exact_online_france");
        default:
          throw CreateOAuthTopLevelDomainException(owner, executionOptions);
      }
    }
    catch (Exception ex)
    {
      // Records the label in ex.Data, and the bare throw rethrows with the original stack trace
      // intact; exceptions from GetCountryOAuthUrl are enriched the same way.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-oauthbaseurl-tld", topLevelDomain, false);
      throw;
    }
  }

  /// <summary>
  /// Same country selection as GetOAuthAuthUrl with the token path and its own error codes, but
  /// without a catch that attaches the label to the exception.
  /// </summary>
  public static string GetOAuthTokenUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl)
  {
    const string path = "/api/oauth2/token";

    string topLevelDomain = GetTopLevelDomain(owner, executionOptions, apiUrl);

    switch (topLevelDomain)
    {
      case TopLevelNetherlands:
        return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryNlExactOnline, path, "itgenerr095", "fenladex_exact_online_the_netherlands");
      case TopLevelBelgium:
        return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryBeExactOnline, path, "itgenerr096", "fenladex_exact_online_belgium");
      case TopLevelGermany:
        return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryDeExactOnline, path, "itgenerr097", "fenladex_exact_online_germany");
      case TopLevelSpain:
        return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryEsExactOnline, path, "itgenerr098", "fenladex_exact_online_spain");
      case TopLevelFrance:
        return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryFrExactOnline, path, "itgenerr099", "fenladex_exact_online_france");
      case TopLevelUnitedKingdom:
        return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryGbExactOnline, path, "itgenerr100", "fenladex_exact_online_great_britain");
      case TopLevelUsa:
        return GetCountryOAuthUrl(owner, executionOptions, topLevelDomain, SoftLicenseValidation.AllowCountryUsExactOnline, path, "itgenerr101", "fenladex_exact_online_united_states");
      case "xxxxxxx":
        throw CreateCountryNotSupportedException(owner, executionOptions, "itgenerr040", "fenladex_exact_online_france");
      default:
        throw CreateOAuthTopLevelDomainException(owner, executionOptions);
    }
  }

  /// <summary>
  /// The result never depends on the arguments; the label and the rewritten application are
  /// computed only for the trace line.
  /// </summary>
  public static string GetOAuthRedirectUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl, Application application, bool correctApplication)
  {
    // Kept so the trace can show both the caller's application and the rewritten one.
    Application originalApplication = application;
    string topLevelDomain = GetTopLevelDomain(owner, executionOptions, apiUrl);

    if (correctApplication)
    {
      application = RewriteApplication(owner, executionOptions, application);
    }

    string redirectUrl = RedirectUrl;

    // The URL passes through HttpHelper.AnonymizeUrl before it reaches the trace.
    DraritixTrace.WriteLine(owner, executionOptions, $"The redirect URL of the application '{originalApplication}' for top-level domain '{topLevelDomain}' is '{HttpHelper.AnonymizeUrl(owner, executionOptions, redirectUrl, false)}' based upon the rewritten application '{application}'", "itgenexl165");

    return redirectUrl;
  }

  /// <summary>
  /// Rewrites the application based upon the license type.
  /// </summary>
  private static Application RewriteApplication(GlobalState owner, ExecutionOptions executionOptions, Application application)
  {
    if (SoftLicenseValidation.AllowUserTypeConsultant)
    {
      application = LegacyBusinessAppApplication;
      DraritixTrace.WriteLine(owner, executionOptions, $"License is for consultant purposes. Use '{application}'.", "itgenexl166");
    }
    else if (SoftLicenseValidation.IsTrial)
    {
      application = LegacyExcelApplication;
      DraritixTrace.WriteLine(owner, executionOptions, $"License is for trial purposes. Use '{application}'.", "itgenexl167");
    }
    else if (SoftLicenseValidation.IsFreemium)
    {
      application = LegacyFremiumApplication;
      DraritixTrace.WriteLine(owner, executionOptions, $"License is for freemium purposes. Use '{application}'.", "itgenexl168");
    }
    else if (SoftLicenseValidation.IsUnpaid)
    {
      application = LegacyUnpaidApplication;
      DraritixTrace.WriteLine(owner, executionOptions, $"License is for unpaid purposes. Use '{application}'.", "itgenexl169");
    }
    else if (SoftLicenseValidation.IsPublicData)
    {
      application = LegacyPublicDataApplication;
      DraritixTrace.WriteLine(owner, executionOptions, $"License is for Public Data purposes. Use '{application}'.", "itgenexl170");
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
      || application == Application.DraritixProducerRuntime)
    {
      // Every listed office element collapses to the same application, so they share one client ID
      // entry.
      application = Application.DraritixProducerControlForExcel;
      DraritixTrace.WriteLine(owner, executionOptions, $"License is for Draritix Office element '{application}'. Use '{application}'.", "itgenexl171");
    }
    else
    {
      // Applications outside the list keep their own identity and are looked up as given in
      // ApplicationApiClientCodes.
      DraritixTrace.WriteLine(owner, executionOptions, $"License is for production purposes. Use '{application}'.", "itgenexl172");
    }

    return application;
  }

  /// <summary>
  /// Resolves the OAuth client ID for the country of apiUrl and the application, optionally
  /// rewritten, after a license and network check. Failures leave the label, the alias and both
  /// application names in ex.Data.
  /// </summary>
  public static string GetClientId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string apiUrl, Application applicationInput, bool correctApplication, string providerAlias)
  {
    // Checked first, so even the brand shortcut below throws when the manager is missing.
    if (manager == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenexl110", "Connection manager is missing.");
    }

    Application application = applicationInput;

    // The Zenlalix brand gets one client ID for every country and application. It is returned
    // before any license, network or domain check.
    if (ProductBrand.ApplicationBrand == ProductBrand.Zenlalix)
    {
      return ZenlalixClientId;
    }

    string topLevelDomain = null;

    // Computed outside the try, so an exception from the rewrite is not enriched by the catch;
    // assigning it here also lets the catch read it.
    Application rewrittenApplication = correctApplication ? RewriteApplication(owner, executionOptions, application) : application;

    try
    {
      topLevelDomain = GetTopLevelDomain(owner, executionOptions, apiUrl);

      // The IUID is fetched before the license checks and is used only by the network check below.
      string draretro = DraretroUtility.Draretro;
      string iuid = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

      // Only regular licenses face the network check. The && chain short-circuits, so
      // IsWithinDraritixNetwork runs only when none of the trial, freemium, unpaid or public-data
      // flags is set. The restricted set is matched on the application as passed in, not the
      // rewritten one.
      if (!SoftLicenseValidation.IsTrial
        && !SoftLicenseValidation.IsFreemium
        && !SoftLicenseValidation.IsUnpaid
        && !SoftLicenseValidation.IsPublicData
        && !DraritixLicenseManager.IsWithinDraritixNetwork(owner, executionOptions, manager, draretro, iuid, true, false)
        && ApplicationsRestrictedOutsideNetwork.Contains(application.KnownApplication))
      {
        // May be null for a label GetCountryTranslationKey does not know; it is passed to
        // Translate as is.
        string countryTranslationKey = GetCountryTranslationKey(owner, executionOptions, topLevelDomain);

        throw new ValidationException(owner, executionOptions, "itgenexl053", StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_sql_exl053b_user_message_par2"), application, Translate(owner, executionOptions, countryTranslationKey)), Translate(owner, executionOptions, "fenladex_sql_exl053_hint"), null, providerAlias);
      }

      // Reached only after the network check, so a restricted application outside the network
      // reports itgenexl053 even when the URL is empty.
      if (string.IsNullOrEmpty(topLevelDomain))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenexl043", "The top level domain of the URL '" + apiUrl + "' could not be determined.");
      }

      if (ApplicationApiClientCodes.TryGetValue(topLevelDomain, out var clientCodes))
      {
        // The lookup uses the rewritten application, while the messages below quote the caller's.
        // Example: a trial license on a "be" URL rewrites to LegacyExcelApplication, which the
        // Belgian map holds.
        if (clientCodes.TryGetValue(rewrittenApplication, out var clientId))
        {
          // An entry must be non-empty and pure ASCII; either failure is a system error, not a
          // user validation error.
          if (string.IsNullOrEmpty(clientId))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenexl037", "The client ID has an invalid format. It has no value.");
          }

          if (!DataUtility.IsASCII(owner, executionOptions, clientId))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenexl038", "The client ID has an invalid format. It contains non-ASCII characters.");
          }

          return clientId;
        }

        // The label is known but has no ID for this application; every label other than nl and be
        // ends here, since their inner maps are empty.
        throw new ValidationException(owner, executionOptions, "itgenexl001", StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_eol_app_unsupported_par2"), application, topLevelDomain), null, null, topLevelDomain);
      }

      if (topLevelDomain == "xxxxx")
      {
        throw new ValidationException(owner, executionOptions, "itgenerr037", StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_product_not_yet_supported_with_par1"), Translate(owner, executionOptions, "fenladex_exact_online_spain")), Translate(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, topLevelDomain);
      }

      // Any label missing from the dictionary, for example "au", ends here with itgenexl008.
      throw new ValidationException(owner, executionOptions, "itgenexl008", Translate(owner, executionOptions, "fenladex_eol_determine_config_tld"), Translate(owner, executionOptions, "fenladex_sql_exl008_hint"), null, topLevelDomain);
    }
    catch (Exception ex)
    {
      // Each call stores one value in ex.Data before the bare throw rethrows with the stack
      // intact; topLevelDomain is still null when GetTopLevelDomain itself failed.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-tld", topLevelDomain, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-provider-alias", providerAlias, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-application-original", application?.ToString(), false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-clientid-application-rewritten", rewrittenApplication?.ToString(), false);
      throw;
    }
  }

  public static string GetClientSecret(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl, Application application)
  {
    return null;
  }

  internal static bool IsAccessible()
  {
    return true;
  }

  /// <summary>
  /// Determines whether the table is accessible.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="application">The application.</param>
  /// <param name="apiUrl">Endpoint API</param>
  /// <param name="table">Table definition</param>
  /// <returns>Whether the table is accessible.</returns>
  internal static bool IsTableAccessible(GlobalState owner, ExecutionOptions executionOptions, Application application, string apiUrl, ObjectDefinition table)
  {
    // A development workstation sees every table, bypassing both deny lists.
    if (DraritixLicenseManager.RunsOnDraritixDevelopmentWorkstation(owner, executionOptions))
    {
      if (!_alreadyLoggedTablesNotAllowedInFreeFullVersionTrace)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "All objects accessible since running on a development work station.", "itgenerr136");
        _alreadyLoggedTablesNotAllowedInFreeFullVersionTrace = true;
      }

      return true;
    }

    // Not allowed to be used to hack Exact Online and perform backups of important information for other purposes.
    if (UnsupportedTablesAll.Contains(table.TableName))
    {
      return false;
    }

    if (ProductBrand.ApplicationBrand == ProductBrand.Zenlalix)
    {
      // Enumerable.Contains with a comparer walks the set comparing ignoring case, so "documents"
      // is refused just like "Documents".
      return UnsupportedZenlalixTables.Contains(table.TableName, StringComparer.OrdinalIgnoreCase) == false;
    }

    // Other brands see every table not in UnsupportedTablesAll.
    return true;
  }

  /// <summary>
  /// Determines whether the partition provided is accessible for the application provided.
  /// </summary>
  /// <param name="owner">Owner state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="manager">The connection manager.</param>
  /// <param name="application">the application.</param>
  /// <param name="apiUrl">the endpoint.</param>
  /// <param name="partition">the partition to check.</param>
  /// <param name="userId">the user.</param>
  /// <param name="todo">Whether the partition is accessible without restrictions.</param>
  /// <returns>Whether the partition is accessible.</returns>
  internal static bool IsPartitionAccessible(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, Application application, string apiUrl, Partition partition, Guid userId, out bool todo)
  {
    if (UnsupportedPartitions.Contains(partition.Code, StringComparer.OrdinalIgnoreCase))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Partition '{partition.Code}' is not accessible for data container '{apiUrl}' and application '{application}'.", "itgenexl173");

      todo = false;

      return false;
    }

    if (!IsPartitionAccessibleNoCompanyCheck(owner, executionOptions, application, apiUrl, partition, userId, out todo))
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Shared throttle for both denial traces below: once more than
  /// MaximumTracePartitionAccessDeniedCount traces are written, further ones are dropped until 60
  /// seconds pass since the last written trace.
  /// </summary>
  private static int PartitionAccessDeniedSummarizeCounter = 0;
  /// <summary>
  /// Time of the last written denial trace, not the start of a fixed window.
  /// </summary>
  private static DateTime PartitionAccessDeniedSummarizeInterval = DateTime.UtcNow;
  /// <summary>
  /// Compared with &gt;, so with 50 the counter runs 0 to 50 and 51 traces are written before
  /// suppression starts.
  /// </summary>
  private static int MaximumTracePartitionAccessDeniedCount = 50;

  /// <summary>
  /// Determines whether the current user is allowed to access the partition provided on the data container provided with the application provided.
  /// </summary>
  /// <param name="owner">Owner state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="application">The application.</param>
  /// <param name="apiUrl">The end point</param>
  /// <param name="partition">the partition to check.</param>
  /// <param name="userId">the user</param>
  /// <param name="todo">Whether the partition is accessible without restrictions.</param>
  /// <returns>whether the query is allowed based upon the criteria.</returns>
  internal static bool IsPartitionAccessibleNoCompanyCheck(GlobalState owner, ExecutionOptions executionOptions, Application application, string apiUrl, Partition partition, Guid userId, out bool todo)
  {
    if (SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionAccountant)
    {
      if (!SoftLicenseValidation.AllowUserTypeAccountantReadAccessAssociatedIndependentCompany && !SoftLicenseValidation.AllowUserTypeAccountantReadWriteAccessAssociatedIndependentCompany)
      {
        if (partition.OwnerCompanyGuid != userId)
        {
          if (PartitionAccessDeniedSummarizeCounter > MaximumTracePartitionAccessDeniedCount)
          {
            // In the suppressed phase, once 60 seconds have passed since the last written trace,
            // the counter resets; this call itself still writes nothing, but the next denial
            // traces again.
            if ((DateTime.UtcNow - PartitionAccessDeniedSummarizeInterval).TotalSeconds > 60)
            {
              PartitionAccessDeniedSummarizeCounter = 0;
            }
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Partition '{partition.Code}' is not accessible for data container '{apiUrl}' and application '{application}' since the subscription does not include any access to data of independent companies by an accountant.", "itgenexl174");

            PartitionAccessDeniedSummarizeCounter++;
            PartitionAccessDeniedSummarizeInterval = DateTime.UtcNow;
          }

          todo = false;
          return false;
        }
      }

      if (!SoftLicenseValidation.AllowUserTypeAccountantReadWriteAccessAssociatedIndependentCompany)
      {
        if (partition.OwnerCompanyGuid != userId)
        {
          if (PartitionAccessDeniedSummarizeCounter > MaximumTracePartitionAccessDeniedCount)
          {
            if ((DateTime.UtcNow - PartitionAccessDeniedSummarizeInterval).TotalSeconds > 60)
            {
              PartitionAccessDeniedSummarizeCounter = 0;
            }
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Partition '{partition.Code}' is READ-ONLY accessible for data container '{apiUrl}' and application '{application}' since the subscription does not include write access to data of independent companies by an accountant.", "itgenexl175");

            PartitionAccessDeniedSummarizeCounter++;
            PartitionAccessDeniedSummarizeInterval = DateTime.UtcNow;
          }

          todo = false;
          return true;
        }
      }
    }

    // Own partition, read-write access or no accountant subscription: accessible without
    // restrictions.
    todo = true;
    return true;
  }

  /// <summary>
  /// Returns the base prefix with its trailing dot when apiUrl starts with it, otherwise two nulls;
  /// the second element is always null. The single-argument StartsWith overload compares using the
  /// current culture.
  /// </summary>
  internal static (string liveUrl, string countryDependentUrl) GetOAuthDependentTopLevelDomainLiveUrl(GlobalState owner, ExecutionOptions executionOptions, string apiUrl)
  {
    if (string.IsNullOrEmpty(apiUrl))
    {
      return (null, null);
    }

    if (apiUrl.StartsWith($"{StartExactOnlineUrl}."))
    {
      return ($"{StartExactOnlineUrl}.", null);
    }

    return (null, null);
  }

  /// <summary>
  /// Rebuilds the base URL for a label that GetTopLevelDomain maps back to the same label: "uk"
  /// gets ".co." inserted, and any other label is appended after a single dot. The label is not
  /// checked against the known constants.
  /// </summary>
  public static string GetApiUrl(GlobalState owner, ExecutionOptions executionOptions, string country)
  {
    if (country == TopLevelUnitedKingdom)
    {
      return $"{StartExactOnlineUrl}.co." + country;
    }

    return $"{StartExactOnlineUrl}." + country;
  }
}
