/*
 * Turns an Exact Online API URL and the active license into OAuth endpoint URLs and a client ID.
 * DetermineTopLevel reduces the API URL to a top level such as "nl" or "com", and each public
 * method then switches on it or looks it up. The auth and token URL methods accept a top level
 * only when that country's module is licensed, and build the URL from GetApiUrl plus a fixed OAuth
 * path. GetClientId can first rewrite the requested application through CorrectApplication, then
 * reads a two-level table keyed by top level and application. Each public method catches failures
 * inside its try block, attaches extra data to the exception and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
   /// <summary>
   /// Handles connection aspects for Exact Online, like "client constraints".
   /// </summary>
   public partial class EolLicenseConstraints
   {
      /// <summary>
      /// Issuer of the client/secret combination for The Netherlands.
      /// </summary>
      public const string TopLevelNetherlands = "nl";

      /// <summary>
      /// Issuer of the client/secret combination for Belgium.
      /// </summary>
      public const string TopLevelBelgium = "be";

      /// <summary>
      /// Issuer of the client/secret combination for Germany.
      /// </summary>
      public const string TopLevelGermany = "de";

      /// <summary>
      /// Issuer of the client/secret combination for Spain.
      /// </summary>
      public const string TopLevelSpain = "es";

      /// <summary>
      /// Issuer of the client/secret combination for France.
      /// </summary>
      public const string TopLevelFrance = "fr";

      /// <summary>
      /// Issuer of the client/secret combination for the United Kingdom (Great Britain).
      /// </summary>
      public const string TopLevelUnitedKingdom = "uk";

      /// <summary>
      /// Issuer of the client/secret combination for United States of America.
      /// </summary>
      public const string TopLevelUsa = "com";

      /// <summary>
      /// The URL to Exact Online, a constant part of all EOL API URL's.
      /// </summary>
      public const string StartExactOnlineUrl = "https://start.exactonline";

      private const string PrimaryClientId = "YOUR_PRIMARY_CLIENT_ID";
      private const string SecondaryClientId = "YOUR_SECONDARY_CLIENT_ID";

      private const string PrimaryClientSecret = "YOUR_PRIMARY_CLIENT_SECRET";
      private const string SecondaryClientSecret = "YOUR_SECONDARY_CLIENT_SECRET";

      /// <summary>
      /// Returns the URL where the user has to authorize the Draritix application.
      /// </summary>
      /// <param name="owner">Owner of the process, used for translation.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="manager">Manager for Exact Online providers.</param>
      /// <param name="apiUrl">API URL to use for the lookup.</param>
      /// <returns>The OAuth authorization URL.</returns>
      public static string GetOAuthAuthUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl)
      {
         // Resolved before the try block, so an exception from DetermineTopLevel gets no top-level
         // entry from the catch below. The catch reads this variable, so it has to be declared
         // outside the try.
         string topLevel = DetermineTopLevel(owner, executionOptions, apiUrl);

         try
         {
            // Fetched once for the whole switch and used only to build the messages of the
            // exceptions thrown below.
            ITranslator translator = Helpers.Translations;

            // Each country case has the same shape. If that country's module is licensed, it
            // returns GetApiUrl for the top level plus "/api/oauth2/auth". Otherwise it throws a
            // ValidationException with its own code, itgenerr088 to itgenerr094. For example, "de"
            // with CountryDeExactOnline licensed yields GetApiUrl(owner, executionOptions, "de") +
            // "/api/oauth2/auth"; without that module it throws itgenerr090.
            switch (topLevel)
            {
               case TopLevelNetherlands:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryNlExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/auth";
                  }
                  else
                  {
                     // The one-parameter "not supported" text is filled with the translated
                     // country name, and the translated hint about supported countries is passed
                     // as a separate argument.
                     throw new ValidationException(owner, executionOptions, "itgenerr088", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_the_netherlands")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
                  }

               case TopLevelBelgium:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryBeExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/auth";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr089", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_belgium")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
                  }

               case TopLevelGermany:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryDeExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/auth";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr090", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_germany")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
                  }

               case TopLevelSpain:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryEsExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/auth";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr091", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_spain")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
                  }

               // The UK top level is "uk", but its module key is CountryGbExactOnline and its
               // message uses the Great Britain translation key.
               case TopLevelUnitedKingdom:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryGbExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/auth";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr092", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_great_britain")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
                  }

               // The USA top level is "com", so its module key CountryUsExactOnline does not
               // follow the top-level text the way the other countries' keys do.
               case TopLevelUsa:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryUsExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/auth";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr093", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_united_states")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
                  }

               case TopLevelFrance:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryFrExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/auth";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr094", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_france")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"));
                  }

               // Any other top level ends here with itgenerr009 and no license check. Because C#
               // sends a null switch value to default when there is no null case, a null top level
               // ends here too.
               default:
                  throw new ValidationException(owner, executionOptions, "itgenerr009", translator.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_determine_config_oauth_tld"));
            }
         }
         catch (Exception exception)
         {
            // Add diagnostics.
            ExtensionMethods.AddOrKeepUntyped(exception.Data, owner, executionOptions, "draritix-exactonline-get-oauthbaseurl-tld", topLevel, false);

            // A bare throw rethrows the same exception object with its original stack trace, now
            // carrying the added Data entry.
            throw;
         }
      }

      /// <summary>
      /// Returns the URL with which you can retrieve an access token.
      /// </summary>
      /// <param name="owner">Owner of the process, used for translation.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="manager">Manager for Exact Online providers.</param>
      /// <param name="apiUrl">API URL to use for the lookup.</param>
      /// <returns>The OAuth token URL.</returns>
      public static string GetOAuthTokenUrl(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string apiUrl)
      {
         // Unlike GetOAuthAuthUrl, every step runs inside the try, including the license check and
         // DetermineTopLevel. So any failure, including the exceptions thrown by this method
         // itself, passes through the catch that adds the license properties.
         try
         {
            LicenseValidationResult licenseValidationResult = LicenseUtility.GetLastValidationResult(owner, executionOptions);

            // The property pattern fails both for a null result and for IsValid false. A missing
            // validation result therefore stops the method with itgenerr195, just like an invalid
            // one, before any top-level work is done.
            if (licenseValidationResult is not { IsValid: true })
            {
               throw new DraritixSystemException(owner, executionOptions, "itgenerr195", "The license is not configured.");
            }

            string topLevel = DetermineTopLevel(owner, executionOptions, apiUrl);

            ITranslator translator = Helpers.Translations;

            // Same country switch as GetOAuthAuthUrl, but the path is "/api/oauth2/token" and the
            // error codes are itgenerr095 to itgenerr101. Each exception also gets the license
            // contract code; if GetLicenseInfo returns null, the null-conditional access passes
            // null instead.
            switch (topLevel)
            {
               case TopLevelNetherlands:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryNlExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/token";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr095", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_the_netherlands")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);
                  }

               case TopLevelBelgium:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryBeExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/token";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr096", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_belgium")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);
                  }

               case TopLevelGermany:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryDeExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/token";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr097", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_germany")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);
                  }

               case TopLevelSpain:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryEsExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/token";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr098", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_spain")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);
                  }

               case TopLevelFrance:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryFrExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/token";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr099", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_france")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);
                  }

               case TopLevelUnitedKingdom:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryGbExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/token";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr100", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_great_britain")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);
                  }

               case TopLevelUsa:
                  if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "CountryUsExactOnline"))
                  {
                     return GetApiUrl(owner, executionOptions, topLevel) + "/api/oauth2/token";
                  }
                  else
                  {
                     throw new ValidationException(owner, executionOptions, "itgenerr101", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_united_states")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);
                  }

               // A literal top level of "xxx" is rejected with its own code itgenerr040 before
               // reaching the default case.
               case "xxx":
                  throw new ValidationException(owner, executionOptions, "itgenerr040", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_france")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode);

               default:
                  // Any other top level, including null, ends here with itgenerr199, which differs
                  // from the itgenerr009 that GetOAuthAuthUrl uses for the same case.
                  throw new ValidationException(owner, executionOptions, "itgenerr199", translator.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_determine_config_oauth_tld"));
            }
         }
         catch (Exception licenseException)
         {
            LicenseUtility.AddLicensePropertiesToException(owner, executionOptions, licenseException);
            throw;
         }
      }

      /// <summary>
      /// Picks the application whose client ID will be used, in fixed priority order. The
      /// consultant module comes first, then the trial, freemium, unpaid and open-data flags of the
      /// license info, then the list of Office applications; anything else is returned unchanged.
      /// Only the first matching branch applies, so a trial license that also has
      /// UserTypeConsultant maps to ConsultantApplication. Each branch writes a trace line with its
      /// own code, itgenexl166 to itgenexl172.
      /// </summary>
      private static Application CorrectApplication(GlobalState owner, ExecutionOptions executionOptions, Application application)
      {
         // May be null. Each null-conditional comparison with true is then false, so a null
         // license info skips all four flag branches and goes to the application list.
         LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

         // The consultant case is decided by a licensed module rather than by a flag on the
         // license info, so it takes priority even when licenseInfo is null.
         if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant"))
         {
            application = ConsultantApplication;
            DraritixTrace.WriteLine(owner, executionOptions, $"License is for consultant purposes. Use '{application}'.", "itgenexl166");
         }
         else if (licenseInfo?.IsTrialLicense == true)
         {
            application = TrialApplication;
            DraritixTrace.WriteLine(owner, executionOptions, $"License is for trial purposes. Use '{application}'.", "itgenexl167");
         }
         else if (licenseInfo?.IsFreemiumLicense == true)
         {
            application = FreemiumApplication;
            DraritixTrace.WriteLine(owner, executionOptions, $"License is for freemium purposes. Use '{application}'.", "itgenexl168");
         }
         else if (licenseInfo?.IsUnpaidLicense == true)
         {
            application = UnpaidApplication;
            DraritixTrace.WriteLine(owner, executionOptions, $"License is for unpaid purposes. Use '{application}'.", "itgenexl169");
         }
         else if (licenseInfo?.IsOpenDataLicense == true)
         {
            application = OpenDataApplication;
            DraritixTrace.WriteLine(owner, executionOptions, $"License is for Public Data purposes. Use '{application}'.", "itgenexl170");
         }
         else if (application == Application.DraritixProducerQueryTool || application == Application.DraritixBridgeOnline || application == Application.DraritixBridgeForPowerBi || application == Application.DraritixBusinessApp || application == Application.DraritixBusinessDrive || application == Application.DraritixBusinessForOutlook || application == Application.DraritixBusinessServer || application == Application.DraritixProducerCompositionForPowerPoint || application == Application.DraritixProducerCompositionForWord || application == Application.DraritixProducerControlForExcel || application == Application.DraritixProducerDataLoader || application == Application.DraritixProducerRuntime || application == Application.DraritixUniversalSqlServer)
         {
            // All listed Draritix Office applications collapse to one application, so a single
            // client ID per top level serves them all.
            application = Application.DraritixProducerControlForExcel;
            DraritixTrace.WriteLine(owner, executionOptions, $"License is for Draritix Office element '{application}'. Use '{application}'.", "itgenexl171");
         }
         else
         {
            // Reached for an application outside the list when no special license type matched;
            // the input is returned as it came in.
            DraritixTrace.WriteLine(owner, executionOptions, $"License is for production purposes. Use '{application}'.", "itgenexl172");
         }

         return application;
      }

      /// <summary>
      /// Returns the client ID associated with the requested application implementation.
      /// </summary>
      /// <param name="owner">Owner of the process, used for translation.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="sqlExecutionStep">Execution of the SQL.</param>
      /// <param name="manager">Manager of this provider.</param>
      /// <param name="apiUrl">API url to have an unique identification per installation.</param>
      /// <param name="applicationInput">Application for which the client ID is requested.</param>
      /// <param name="correctApplication">Correct the application to one we have a key for.</param>
      /// <param name="providerAlias">Alias of the provider to log in case of problems.</param>
      /// <returns>Client ID for the requested 'application'.</returns>
      public static string GetClientId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IProviderManager manager, string apiUrl, Basics.Application applicationInput, bool correctApplication, string providerAlias)
      {
         // Checked before the brand shortcut, so a null manager throws itgenexl110 even for the
         // brand that would otherwise get a fixed ID.
         if (manager == null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenexl110", "Connection manager is missing.");
         }

         Basics.Application application = applicationInput;

         // For the Zenlalix brand, the method returns a fixed value at once, compared by reference
         // identity. It skips application correction, the license checks and the table lookup, and
         // adds no diagnostics.
         if (ReferenceEquals(ProductBrand.GetApplicationBrand(owner, executionOptions), ProductBrand.Zenlalix))
         {
            return "YOUR_CLIENT_ID";
         }

         // Done in phases to aid exception analysis.
         string topLevel = null;
         // Assigned in both branches before the try, so the catch can always report it. Correction
         // runs outside the try, so an exception from CorrectApplication gets none of the
         // diagnostics the catch adds.
         Application correctedApplication;

         if (correctApplication)
         {
            correctedApplication = EolLicenseConstraints.CorrectApplication(owner, executionOptions, application);
         }
         else
         {
            correctedApplication = application;
         }

         try
         {
            ITranslator translator = Helpers.Translations;

            // Assigned inside the try, so the catch records the top level when a later step fails,
            // or the initial null when DetermineTopLevel itself throws.
            topLevel = DetermineTopLevel(owner, executionOptions, apiUrl);
            string draretro = DraretroUtility.GetDraretro(owner, executionOptions);

            // Runs before the license and top-level checks, so an exception from it also gets the
            // top-level, alias and application entries in the catch.
            IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

            // With a consultant or OEM module licensed, the method always throws itgenexl053 here,
            // before the empty top-level check and the table lookup. The message names the
            // application as requested, not as corrected, along with the translation of the key
            // that DetermineExpectedApplication returns for this top level.
            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant")
                || LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeOem")
               )
            {
               string expectedApplication = EolLicenseConstraints.DetermineExpectedApplication(owner, executionOptions, topLevel);

               throw new ValidationException(owner, executionOptions, "itgenexl053",
                                             StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl053b_user_message_par2"), application, translator.GetTranslationOfKey(owner, executionOptions, expectedApplication)),
                                             translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl053_hint"), null, providerAlias);
            }

            // Checked only after the consultant/OEM gate. With those modules licensed, an empty
            // top level still gives itgenexl053; otherwise it gives itgenexl043, with the API URL
            // in the message.
            if (string.IsNullOrEmpty(topLevel))
            {
               throw new DraritixSystemException(owner, executionOptions, "itgenexl043", "The top level domain of the URL '" + apiUrl + "' could not be determined.");
            }

            Dictionary<Application, string> clientIdPerApplication;

            // The lookup has two levels: first the top level, then the corrected application. For
            // example, "nl" with DraritixBridgeOnline corrected to DraritixProducerControlForExcel
            // reads the DraritixProducerControlForExcel entry of the "nl" table.
            if (ClientIdPerApplicationPerTopLevel.TryGetValue(topLevel, out clientIdPerApplication))
            {
               string foundAppClientId;

               // The inner key is the corrected application, so with correction on, a request for
               // DraritixBusinessApp reads the DraritixProducerControlForExcel entry.
               if (clientIdPerApplication.TryGetValue(correctedApplication, out foundAppClientId))
               {
                  // An entry that exists but holds null or an empty string counts as a system
                  // error (itgenexl037), not as an unsupported application.
                  if (string.IsNullOrEmpty(foundAppClientId))
                  {
                     throw new DraritixSystemException(owner, executionOptions, "itgenexl037", "The client ID has an invalid format. It has no value.");
                  }

                  // A client ID is returned only when it is non-empty and contains ASCII
                  // characters only; otherwise one of these two system exceptions is thrown.
                  if (!DataUtility.IsASCII(owner, executionOptions, foundAppClientId))
                  {
                     throw new DraritixSystemException(owner, executionOptions, "itgenexl038", "The client ID has an invalid format. It contains non-ASCII characters.");
                  }

                  return foundAppClientId;
               }

               // The top level has a table but no entry for the corrected application. The message
               // is filled with the original application and the top level, and the top level is
               // passed as the last argument as well.
               throw new ValidationException(owner, executionOptions, "itgenexl001", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_app_unsupported_par2"), application, topLevel), null, null, topLevel);
            }

            // Reached only when the top level has no table at all. A literal "xxx" gets
            // itgenerr037; every other unknown top level falls through to itgenexl008 with its
            // hint.
            if (topLevel == "xxx")
            {
               throw new ValidationException(owner, executionOptions, "itgenerr037", StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_product_not_yet_supported_with_par1"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_exact_online_spain")), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_please_use_supported_eol_country"), null, topLevel);
            }

            throw new ValidationException(owner, executionOptions, "itgenexl008", translator.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_determine_config_tld"), translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl008_hint"), null, topLevel);
         }
         catch (Exception exception)
         {
            // Add diagnostics.
            ExtensionMethods.AddOrKeepUntyped(exception.Data, owner, executionOptions, "draritix-exactonline-get-clientid-tld", topLevel, false);
            // The provider alias is recorded so a failure can be traced to the connection that
            // asked for the client ID.
            ExtensionMethods.AddOrKeepUntyped(exception.Data, owner, executionOptions, "draritix-exactonline-get-clientid-provider-alias", providerAlias, false);
            // The requested and corrected applications are stored side by side, showing whether
            // correction changed the lookup key. For example, DraritixBridgeOnline would be
            // recorded as the original and DraritixProducerControlForExcel as the rewritten one.
            ExtensionMethods.AddOrKeepUntyped(exception.Data, owner, executionOptions, "draritix-exactonline-get-clientid-application-original", application?.ToString(), false);
            ExtensionMethods.AddOrKeepUntyped(exception.Data, owner, executionOptions, "draritix-exactonline-get-clientid-application-rewritten", correctedApplication?.ToString(), false);

            // A bare throw rethrows the same exception with its original stack trace and the four
            // Data entries added above.
            throw;
         }
      }
   }
}
