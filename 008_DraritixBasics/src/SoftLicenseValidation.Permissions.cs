using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using LogicNP.CryptoLicensing;

namespace Draritix.Basics
{
    /// <summary>
    /// Software license validation using CryptoLicensing.
    /// </summary>
    public static partial class SoftLicenseValidation
    {
        /// <summary>
        /// Returns the allowed user interface languages defined in the environment or an empty
        /// array if none defined.
        /// </summary>
        /// <returns>The allowed user interface languages defined in the environment or an empty
        /// array if none defined.</returns>
        public static string[] GetAllowedUserInterfaceLanguages(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The allowed list is built once and kept in a static field for the rest of the
            // process; later calls return the cached array whatever owner or options they pass.
            // This outer check avoids taking the lock once the field has been set.
            if (bot == null)
            {
                // The lock makes sure only one thread reads the environment and builds the list,
                // so concurrent first callers cannot each assign a different array.
                lock (bou)
                {
                    // Checked again inside the lock because another thread may have filled the
                    // field while this one waited for the lock.
                    if (bot == null)
                    {
                        // The value may come from more than one source; the helper picks the one
                        // it considers most accurate for the given owner and options.
                        string allowed =
                            BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_ALLOWED_LANGUAGE_CODES");

                        // A missing or empty setting means no restriction list at all, and an
                        // empty array is cached below instead of null so the outer check does not
                        // run again.
                        if (!string.IsNullOrEmpty(allowed))
                        {
                            // Traced so that support can see which language codes were in force
                            // and where they came from.
                            DraritixTrace.WriteLine(owner, executionOptions, $"Allowed language codes '{allowed}' taken from environment variable 'DRARITIX_ALLOWED_LANGUAGE_CODES'.", "itgensln084",
                                additionalKeys: new[] { "License", "I18N" });

                            // The list keeps the order in which codes first appear in the setting;
                            // duplicates are dropped below.
                            List<string> newAllowedUserInterfaceLanguages = new List<string>(4);

                            // Trim is required here to support ", " notation.
                            // Lower to ease matching.

                            string[] userInterfaceLanguageCodes = allowed.Split(boj);

                            // For example, " NL, en ,nl" yields the cached array ["nl", "en"]:
                            // each part is trimmed and lowered, and the repeated "nl" is ignored.
                            foreach (string userInterfaceLanguageCode in userInterfaceLanguageCodes)
                            {
                                // Without Trim, a part such as " en" from "nl, en" would not match
                                // any key; ToLower uses the current culture, so lowercase keys are
                                // assumed in the known languages table.
                                string normal = userInterfaceLanguageCode.Trim().ToLower();

                                // Only codes present in the known display languages are accepted,
                                // and matching is against the lowered form of the code.
                                if (KnownLanguages.DisplayLanguages.ContainsKey(normal))
                                {
                                    // Duplicates are skipped so that a code listed twice appears
                                    // once in the result.
                                    if (!newAllowedUserInterfaceLanguages.Contains(normal))
                                    {
                                        newAllowedUserInterfaceLanguages.Add(normal);
                                    }
                                }
                                else
                                {
                                    // One unknown code aborts the whole parse; because the field
                                    // stays null, the next call reads the setting again and throws
                                    // again until it is corrected.
                                    throw new ValidationException(owner, executionOptions, "itgenlic716", $"The language '{normal}' defined in the environment variable 'DRARITIX_ALLOWED_LANGUAGE_CODES' is not supported.");
                                }
                            }

                            // Assigned only after the whole list is built, so other threads
                            // passing the outer check never see a partly filled list.
                            bot = newAllowedUserInterfaceLanguages.ToArray();
                        }
                        else
                        {
                            // An empty array, not null, is cached so callers can iterate without a
                            // null check and the setting is not read again.
                            bot = new string[0];
                        }
                    }
                }
            }

            // Callers receive the shared cached array itself, so changing its elements changes the
            // result for every later caller.
            return bot;
        }

        /// <summary>
        /// Returns the preferred user interface language.
        /// </summary>
        public static string PreferredUserInterfaceLanguage
        {
            // The result is either a two letter code or the first licensed language in
            // alphabetical order, and null when no language is licensed at all.
            get
            {
                string result;

                // The English language's license feature number decides the preference; a null
                // value means English has no feature of its own.
                int? preferred = (int?)KnownLanguage.en.CryptoLicensingFeature;

                // Without a feature number for English, the first licensed language in
                // alphabetical order is taken instead.
                if (preferred == null)
                {
                    // FirstOrDefault returns null when no language feature is present in the
                    // license.
                    result = UserInterfaceLanguageCodesSupported.FirstOrDefault();
                }
                else if (GetFeature((int)preferred))
                {
                    // English is preferred whenever its feature is present in the license.
                    result = "en";
                }
                else if (GetFeature((int)preferred))
                {
                    // This branch checks the same feature as the one above, so it is reached only
                    // when that check returned false and then true on a second call.
                    result = "nl";
                }
                else
                {
                    // With no preferred feature present, the first licensed language in code order
                    // is used, or null when there is none.
                    result = UserInterfaceLanguageCodesSupported.FirstOrDefault();
                }

                // Null or empty means no language feature is present; this is traced but not
                // thrown, so callers must handle a null result.
                if (string.IsNullOrEmpty(result))
                {
                    // Traced with a shared owner and no execution options because a property
                    // getter has no caller context to pass on.
                    DraritixTrace.WriteLine(bov, null, "There is no licensed language at all.", "itgensln085", additionalKeys: new[] { "I18N", "License" });
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the user interface languages supported at the moment for localization.
        /// </summary>
        public static IEnumerable<string> UserInterfaceLanguageCodesSupported
        {
            // Evaluated lazily on every enumeration, so each pass queries the license again and
            // reflects any license change since the last pass.
            get
            {
                // Languages without a license feature number are never returned; the codes come
                // out sorted by the default string comparer, which makes FirstOrDefault callers
                // get a stable result.
                foreach (string code in
                         KnownLanguages.DisplayLanguages.Values.Where((j) => j.CryptoLicensingFeature != null &&
                                                                              GetFeature((int)j.CryptoLicensingFeature)).Select((j) => j.Code).OrderBy((j) => j))
                {
                    // GetFeature is called for each known language as the sequence is walked, not
                    // once up front.
                    yield return code;
                }
            }
        }

        /// <summary>
        /// Checks if the culture is supported; does not resolve language parts.
        /// 
        /// Failure safe.
        /// </summary>
        /// <param name="owner">Subject responsible for communication.</param>
        /// <param name="executionOptions">Additional options to control execution.</param>
        /// <param name="userInterfaceLanguageCode">The user interface code of the language to check.</param>
        /// <returns>True if the culture is supported, false otherwise.</returns>
        public static bool IsUserInterfaceLanguageCodeSupported(GlobalState owner, ExecutionOptions executionOptions, string userInterfaceLanguageCode)
        {
            // Null or empty codes are rejected before the license is queried, so they never raise
            // an error.
            if (string.IsNullOrEmpty(userInterfaceLanguageCode))
            {
                return false;
            }

            // Matching is exact and case sensitive against the lowered codes of the known
            // languages, so "EN" would not be found.
            try
            {
                // Only license exceptions are turned into false; any other exception still reaches
                // the caller.
                return UserInterfaceLanguageCodesSupported.Contains(userInterfaceLanguageCode);
            }
            catch (DraritixLicenceException)
            {
                // Failure safe.
                return false;
            }
        }

        /// <summary>
        /// Application user type allowed by license.
        /// 
        /// Failure safe.
        /// </summary>
        /// <param name="owner">Subject responsible for communication.</param>
        /// <param name="executionOptions">Additional options to control execution.</param>
        /// <param name="applicationUserType">Application user type to check.</param>
        /// <returns>True if allowed, false otherwise.</returns>
        public static bool IsApplicationUserTypeAllowed(GlobalState owner, ExecutionOptions executionOptions, LicenseApplicationUserType applicationUserType)
        {
            // Each user type is allowed when its matching license feature is present; unknown or
            // unlisted types fall through to false.
            try
            {
                // The conditions are evaluated in order and stop at the first match, so later
                // license features are not queried once one allows the type.
                if (applicationUserType == LicenseApplicationUserType.Draritix && AllowUserTypeDraritix)
                {
                    return true;
                }

                // Each check tests the type first, so the license feature is read only for the
                // type being asked about.
                if (applicationUserType == LicenseApplicationUserType.Designer && AllowUserTypeDesigner)
                {
                    return true;
                }

                // A type such as hosting or OEM has its own property but is not handled here, so
                // asking for it returns false.
                if (applicationUserType == LicenseApplicationUserType.User && AllowUserTypeUser)
                {
                    return true;
                }

                // Consultant permission depends only on its single license feature.
                if (applicationUserType == LicenseApplicationUserType.Consultant && AllowUserTypeConsultant)
                {
                    return true;
                }

                // The accountant type is allowed by either the large or the small industry
                // feature.
                if (applicationUserType == LicenseApplicationUserType.Accountant && AllowUserTypeIndustryAccountantLarge)
                {
                    return true;
                }

                // Reached for accountants only when the large industry feature is absent; the
                // small feature alone is enough to allow the type.
                if (applicationUserType == LicenseApplicationUserType.Accountant && AllowUserTypeIndustryAccountantSmall)
                {
                    return true;
                }

                // Entrepreneur permission depends only on the industry entrepreneur feature.
                if (applicationUserType == LicenseApplicationUserType.Entrepreneur && AllowUserTypeIndustryEntrepreneur)
                {
                    return true;
                }

                // Any type without a matching present feature is denied.
                return false;
            }
            catch (DraritixLicenceException)
            {
                // Failure safe.
                return false;
            }
        }

        /// <summary>
        /// Application version allowed by license.
        /// 
        /// Failure safe.
        /// </summary>
        /// <param name="owner">Subject responsible for communication.</param>
        /// <param name="executionOptions">Additional options to control execution.</param>
        /// <param name="version">Version to check for permission, .e.g. '23.2', format yy.build unless the transition to semantic versioning versions are not strictly ordered as string.</param>
        public static bool IsVersionAllowed(GlobalState owner, ExecutionOptions executionOptions, string version)
        {
            // Example: "23.1.0.6154"
            // Dot deprecated: "23.1"

            try
            {
                // The license may list the versions it covers; a null or empty list means no
                // version restriction.
                string[] versions = GetVersionsArray(owner, executionOptions);

                // A version is denied only when the license lists versions, a version was passed,
                // and the list does not contain it, compared ignoring case. An empty version is
                // always allowed, and "23.1" does not match a listed "23.1.0.6154" because the
                // compare is exact, not by prefix.
                if (versions != null && versions.Length > 0 && !string.IsNullOrEmpty(version) && !versions.Contains(version, StringComparer.InvariantCultureIgnoreCase))
                {
                    // Denied because the license restricts versions and the one passed is not
                    // among them.
                    return false;
                }

                // Allowed when there is no version list, no version was passed, or the version is
                // listed.
                return true;
            }
            catch (DraritixLicenceException)
            {
                // Failure safe.
                return false;
            }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL Query Tool in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixQueryTool
        {
            // Every Allow property below reads a single license feature through GetFeature, so
            // each returns false when licensing is off or no license is loaded.
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixQueryTool); }
        }

        /// <summary>
        /// Permission to allow the Draritix Data Loader in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdObtaRelLoader
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdObtaRelLoader); }
        }

        /// <summary>
        /// Reads the producer runtime feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixProducerRuntime
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixProducerRuntime); }
        }

        /// <summary>
        /// Reads the business for Outlook feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixBusinessForOutlook
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixBusinessForOutlook); }

        }

        /// <summary>
        /// Reads the business server feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixBusinessServer
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixBusinessServer); }
        }

        /// <summary>
        /// Reads the business drive feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixBusinessDrive
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixBusinessDrive); }
        }

        /// <summary>
        /// Reads the data access point feature; false when no license is available.
        /// </summary>
        public static bool AllowProdObtaRelAccessPoint
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdObtaRelAccessPoint); }
        }

        /// <summary>
        /// Permission to allow the Online SQL Editor in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdOnlineSqlEditor
        {
            // Reads the online SQL editor feature; false when no license is available.
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdOnlineSqlEditor); }
        }

        /// <summary>
        /// Permission to allow the Draritix Composition for Word in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixCompositionForWord
        {
            get
            {
                return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionForWord);
            }

        }

        /// <summary>
        /// Permission to allow the Draritix Control for Excel in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixControlForExcel
        {
            get
            {
                return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlForExcel);
            }

        }

        /// <summary>
        /// Permission to allow the Draritix Vision.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixVision
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixVision); }
        }

        /// <summary>
        /// Reads the estate feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixEstate
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixEstate); }
        }

        /// <summary>
        /// Reads the scheduler feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixScheduler
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixScheduler); }
        }

        /// <summary>
        /// Reads the Windows data hub feature, which is licensed separately from the core one.
        /// </summary>
        public static bool AllowProdObtaRelHubWindows
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdObtaRelHubWindows); }
        }

        /// <summary>
        /// Reads the core data hub feature, which is licensed separately from the Windows one.
        /// </summary>
        public static bool AllowProdObtaRelHubCore
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdObtaRelHubCore); }
        }

        /// <summary>
        /// Reads the bridge feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixBridge
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixBridge); }
        }

        /// <summary>
        /// Reads the business for Windows feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixBusinessForWindows
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixBusinessForWindows); }
        }

        /// <summary>
        /// Permission to allow the Draritix Composition for PowerPoint in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixCompositionForPowerPoint
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionForPowerPoint); }
        }

        /// <summary>
        /// Permission to allow the Draritix Web Service in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixWebService
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixWebService); }
        }

        /// <summary>
        /// Reads the proxy feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixProxy
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixProxy); }
        }

        /// <summary>
        /// Permission to allow the Draritix Customer Service in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixCustomerService
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCustomerService); }
        }

        /// <summary>
        /// Permission to use Draritix Cloud.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixCloud
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCloud); }
        }

        /// <summary>
        /// Reads the cloud API feature, which is licensed separately from cloud use itself.
        /// </summary>
        public static bool AllowProdDraritixCloudApi
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCloudApi); }
        }

        /// <summary>
        /// The control model view properties below each read their own feature, so every view can
        /// be granted on its own.
        /// </summary>
        public static bool AllowProdDraritixControlModelViewTriggers
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewTriggers); }
        }

        public static bool AllowProdDraritixControlModelViewStatistics
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewStatistics); }
        }

        public static bool AllowProdDraritixControlModelViewLicense
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewLicense); }
        }

        public static bool AllowProdDraritixControlModelViewRevisions
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewRevisions); }
        }

        public static bool AllowProdDraritixControlModelViewExtensions
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewExtensions); }
        }

        public static bool AllowProdDraritixControlModelViewPendingChanges
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewPendingChanges); }
        }

        public static bool AllowProdDraritixControlModelViewParameters
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewParameters); }
        }

        public static bool AllowProdDraritixControlModelViewBlocks
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixControlModelViewBlocks); }
        }

        /// <summary>
        /// The composition model view properties below each read their own feature, separate from
        /// the control views.
        /// </summary>
        public static bool AllowProdDraritixCompositionModelViewParameters
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionModelViewParameters); }
        }

        public static bool AllowProdDraritixCompositionModelViewBlocks
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionModelViewBlocks); }
        }

        public static bool AllowProdDraritixCompositionModelViewExtensions
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionModelViewExtensions); }
        }

        public static bool AllowProdDraritixCompositionModelViewDocumentProperties
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionModelViewDocumentProperties); }
        }

        public static bool AllowProdDraritixCompositionModelViewResources
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionModelViewResources); }
        }

        public static bool AllowProdDraritixCompositionModelViewRevisions
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixCompositionModelViewRevisions); }
        }

        /// <summary>
        /// Reads the online assistance feature; false when no license is available.
        /// </summary>
        public static bool AllowVariousOnlineAssistance
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.VariousOnlineAssistance); }
        }

        /// <summary>
        /// Reads the data comparer feature; false when no license is available.
        /// </summary>
        public static bool AllowProdObtaRelComparer
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdObtaRelComparer); }
        }

        /// <summary>
        /// Reads the master data management feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixMasterDataManagement
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixMasterDataManagement); }
        }

        /// <summary>
        /// Reads the webhook receiver feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixWebhookReceiver
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixWebhookReceiver); }
        }

        /// <summary>
        /// Reads the daemon feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixDaemon
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixDaemon); }
        }

        /// <summary>
        /// Each universal SQL provider below is licensed separately by its own feature.
        /// </summary>
        public static bool AllowProviderUniversalSqlMsTds
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProviderUniversalSqlMsTds); }
        }

        public static bool AllowProviderUniversalSqlPostgreSql
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProviderUniversalSqlPostgreSql); }
        }

        public static bool AllowProviderUniversalSqlMySql
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProviderUniversalSqlMySql); }
        }

        /// <summary>
        /// Permission to allow the Draritix Studio in Production.
        /// </summary>
        /// <returns>True if allowed in Production.</returns>
        public static bool AllowProdDraritixStudio
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixStudio); }
        }

        /// <summary>
        /// Reads the universal SQL server feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixUniversalSqlServer
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixUniversalSqlServer); }
        }

        /// <summary>
        /// Reads the producer feature, which is separate from the producer runtime feature.
        /// </summary>
        public static bool AllowProdDraritixProducer
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixProducer); }
        }

        /// <summary>
        /// Reads the dotnet optimizer feature; false when no license is available.
        /// </summary>
        public static bool AllowProdDraritixDotnetOptimizer
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ProdDraritixDotnetOptimizer); }
        }

        /// <summary>
        /// Returns the allowed providers to be associated with an authentication provider.
        /// 
        /// Based on base library providers; license feature defines subset for actual usage.
        /// </summary>
        /// <returns>An enumeration of providers supported with UI.</returns>
        public static IEnumerable<string> AllowedAuthenticationProviders
        {
            // A new list is built on each read, always in the fixed order headless, Windows Forms,
            // web browser, and is empty when no provider is allowed.
            get
            {
                List<string> result = new List<string>(3);

                // A null answer about a provider counts as not allowed, because GetValueOrDefault
                // turns null into false.
                if (KnownProviders.GetPropertyIsAllowed(box, null, "OAuthHeadless").GetValueOrDefault())
                {
                    result.Add("OAuth Headless");
                }

                // The internal provider name and the display name added differ, so callers receive
                // display names only.
                if (KnownProviders.GetPropertyIsAllowed(box, null, "OAuthUI").GetValueOrDefault())
                {
                    result.Add("OAuth Windows Forms");
                }

                // The cloud provider is listed under its web browser display name.
                if (KnownProviders.GetPropertyIsAllowed(box, null, "DraritixCloudOAuth").GetValueOrDefault())
                {
                    result.Add("OAuth Web Browser");
                }

                return result;
            }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL SELECT mechanisms.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlSelect
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlSelect); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL INSERT mechanisms.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlInsert
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlInsert); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL CREATE PACKAGE mechanisms.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlPackages
        {
            // Always true whatever the license holds; no license feature is read.
            get { return true; }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL UPDATE mechanisms.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlUpdate
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlUpdate); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL DELETE mechanisms.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDelete
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDelete); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL live message feeds.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlMessageFeeds
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlMessageFeeds); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL DISTRIBUTED SELECT.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDistributed
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDistributed); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL database views.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDatabaseViews
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDatabaseViews); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL table-valued in the FROM input clause of SELECT statements.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlInlineSelectFrom
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlInlineSelectFrom); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL table-valued in the USE input clause of SELECT statements.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlInlineSelectUse
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlInlineSelectUse); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL procedural conditional formulas.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlProcedural
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlProcedural); }
        }

        /// <summary>
        /// Permission to allow the Draritix XML Http function.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlFuncXmlHttp
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlFuncXmlHttp); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL enhanced group function.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlFuncGroup
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlFuncGroup); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL advanced group functions.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlFuncAdvancedGroup
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlFuncAdvancedGroup); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL enhanced set iterator.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlSetIterator
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlSetIterator); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL advanced set iterator.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlAdvancedSetIterator
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlSetIteratorAdvanced); }
        }

        /// <summary>
        /// Permission to allow the advanced Draritix SQL functions.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlFuncAdvanced
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlFuncAdvanced); }
        }

        /// <summary>
        /// Permission to allow the common Draritix SQL functions.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlFuncStandard
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlFuncStandard); }
        }

        /// <summary>
        /// Permission to allow the ANSI SQL advanced connection pooling.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowAnsiSqlConnectionPooling
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.AnsiSqlConnectionPooling); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL opening of DMS extension files.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDmsOpenFile
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DmsOpenFile); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL saving of DMS extension files.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDmsSaveFile
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DmsSaveFile); }
        }

        /// <summary>
        /// Permission to allow the standard UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfStandard
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfStandard); }
        }

        /// <summary>
        /// Permission to allow the synchronous UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfSync
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfSync); }
        }

        /// <summary>
        /// Permission to allow the model UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfModel
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfModel); }
        }

        /// <summary>
        /// Permission to allow a feature.
        /// </summary>
        /// <param name="feature">Feature to check.</param>
        /// <returns>True if allowed.</returns>
        public static bool GetFeature(int feature)
        {
            // When licensing is not active every feature is reported absent, and the license is
            // never loaded.
            if (!licenseValid)
            {
                return false;
            }

            // The license is fetched on every call; a null license means no feature is present.
            CryptoLicense license = GetCurrentLicense(box, null);

            if (license == null)
            {
                return false;
            }

            // The second argument is passed as false for every feature query.
            return license.IsFeaturePresentEx(feature, false);
        }

        /// <summary>
        /// Permission to allow the Extended UDFs for Producer.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfProducer
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfProducer); }
        }

        /// <summary>
        /// Permission to allow the Extended UDFs for Vision.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfVision
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfVision); }
        }

        /// <summary>
        /// Permission to allow the NMBRS UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfNmbrs
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfNmbrs); }
        }

        /// <summary>
        /// Permission to allow the Kadaster UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfKadaster
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfKadaster); }
        }

        /// <summary>
        /// Permission to allow the Jira Cloud UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfJiraCloud
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfJiraCloud); }
        }

        /// <summary>
        /// Permission to allow the CyteMex UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfCyteMex
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfCyteMex); }
        }

        /// <summary>
        /// Reads the Odoo feature; false when no license is available.
        /// </summary>
        public static bool AllowUdfOdoo
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfOdoo); }
        }

        /// <summary>
        /// Permission to allow the Salesforce UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfSalesforce
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfSalesforce); }
        }

        /// <summary>
        /// Permission to allow the Freshdesk UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfFreshdesk
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfFreshdesk); }
        }

        /// <summary>
        /// Permission to allow the Wikipedia UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfWikipedia
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfWikipedia); }
        }

        /// <summary>
        /// Permission to allow the Loket.nl Soap UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfLoketNlSoap
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfLoketNlSoap); }
        }

        /// <summary>
        /// Permission to allow the RDW.nl UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfRdwNl
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfRdwNl); }
        }

        /// <summary>
        /// Permission to allow the <see href="https://www.openexchangerates.org/"/> UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfOpenExchangeRates
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfOpenExchangeRates); }
        }

        /// <summary>
        /// Permission to allow the Teamleader Focus UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfTeamleaderFocus
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfTeamleaderFocus); }
        }

        /// <summary>
        /// Permission to allow the Visma.net Financials UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfVismaNetFinancials
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfVismaNetFinancials); }
        }

        public static bool AllowUdfOctopus
        {
            // Always false whatever the license holds; no license feature is read.
            get { return false; }
        }

        /// <summary>
        /// Reads the Facebook feature; false when no license is available.
        /// </summary>
        public static bool AllowUdfFacebook
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfFacebook); }
        }

        /// <summary>
        /// Permission to allow the Visma SEVERA UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfVismaSevera
        {
            get
            {
                return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfVismaSevera);
            }
        }

        /// <summary>
        /// Permission to allow the ECB Exchange Rates UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEcbExchangeRates
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEcbExchangeRates); }
        }

        /// <summary>
        /// Permission to allow the SQL UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfSql
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfSql); }
        }

        /// <summary>
        /// Permission to allow the EOL Standard UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolStandard
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolStandard); }
        }

        /// <summary>
        /// Permission to allow the EOL General Ledger UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolGeneralLedger
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolGeneralLedger); }
        }

        /// <summary>
        /// Permission to allow the EOL Account Receivables UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolAccountReceivables
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolAccountReceivables); }
        }

        /// <summary>
        /// Permission to allow the EOL Account Payables UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolAccountPayables
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolAccountPayables); }
        }

        /// <summary>
        /// Permission to allow the EOL Assets UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolAssets
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolAssets); }
        }

        /// <summary>
        /// Permission to allow the EOL Salaries UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolSalaries
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolSalaries); }
        }

        /// <summary>
        /// Permission to allow the EOL Items UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolItems
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolItems); }

        }

        /// <summary>
        /// Permission to allow the EOL Trade UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolTrade
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolTrade); }
        }

        /// <summary>
        /// Permission to allow the EOL Upload UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolUpload
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolUpload); }
        }

        /// <summary>
        /// Permission to allow the EOL Projects UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolProjects
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolProjects); }
        }

        /// <summary>
        /// Permission to allow the Draritix SQL query hints.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlHints
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlHints); }
        }

        /// <summary>
        /// Permission to allow the logical view DC functionality.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDCLogicalView
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDCLogicalView); }
        }

        /// <summary>
        /// Permission to allow the time travel DC functionality.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDCTimeTravel
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDCTimeTravel); }
        }

        /// <summary>
        /// Permission to allow the trickle loader DC functionality.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDCTrickleLoader
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDCTrickleLoader); }
        }

        /// <summary>
        /// Permission to allow parallel querying.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlParallel
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlParallel); }
        }

        /// <summary>
        /// Permission to allow the EOL Manufacturing UDFs.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUdfEolManufacturing
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UdfEolManufacturing); }
        }

        /// <summary>
        /// Permission to allow support for Belgium in Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowCountryBeExactOnline
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryBeExactOnline); }
        }

        /// <summary>
        /// Permission to allow support for Germany in Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowCountryDeExactOnline
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryDeExactOnline); }
        }

        /// <summary>
        /// Permission to allow support for Spain in Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowCountryEsExactOnline
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryEsExactOnline); }
        }

        /// <summary>
        /// Permission to allow the premium functionality in Exact Online.
        /// </summary>
        public static bool AllowCountryPremiumExactOnline
        {
            // Reads the premium feature, which is checked apart from the per country features.
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryPremiumExactOnline); }
        }

        /// <summary>
        /// Permission to allow support for France in Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowCountryFrExactOnline
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryFrExactOnline); }
        }

        /// <summary>
        /// Permission to allow support for Great Britan in Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowCountryGbExactOnline
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryGbExactOnline); }
        }

        /// <summary>
        /// Permission to allow support for The Netherlands in Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowCountryNlExactOnline
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryNlExactOnline); }
        }

        /// <summary>
        /// Permission to allow support for The United States in Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowCountryUsExactOnline
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.CountryUsExactOnline); }
        }

        /// <summary>
        /// Permission to allow an application user type consultant.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeConsultant
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeConsultant); }
        }

        /// <summary>
        /// Permission to allow an application user type OEM.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeOem
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeOem); }
        }

        /// <summary>
        /// Permission to allow a platform account subscription accountant to connect to Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowConnectToExactOnlineSubscriptionAccountant
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ConnectToExactOnlineSubscriptionAccountant); }
        }

        /// <summary>
        /// Permission to allow a platform account subscription entrepreneur to connect to Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowConnectToExactOnlineSubscriptionEntrepreneur
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ConnectToExactOnlineSubscriptionEntrepreneur); }
        }

        /// <summary>
        /// Permission to allow a platform account subscription premium to connect to Exact Online.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowConnectToExactOnlineSubscriptionPremium
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ConnectToExactOnlineSubscriptionPremium); }
        }

        /// <summary>
        /// Permission to allow to connect to Exact Online using a premium database provider.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowConnectToExactOnlinePremiumAzureDatabase
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.ConnectToExactOnlinePremiumAzureDatabase); }
        }

        /// <summary>
        /// Permission to allow an application user type accountant for industry (>= 100 users).
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeIndustryAccountantLarge
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeIndustryAccountantLarge); }
        }

        /// <summary>
        /// Permission to allow an application user type accountant for industry (&lt; 100 users).
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeIndustryAccountantSmall
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeIndustryAccountantSmall); }
        }

        /// <summary>
        /// Permission to allow an application user type hosting.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeHosting
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeHosting); }
        }

        /// <summary>
        /// Permission to allow an application user type accountant with read acccess for an associated independent company.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeAccountantReadAccessAssociatedIndependentCompany
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeAccountantReadAccessAssociatedIndependentCompany); }
        }

        /// <summary>
        /// Permission to allow an application user type accountant with read/write acccess for an associated independent company.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeAccountantReadWriteAccessAssociatedIndependentCompany
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeAccountantReadWriteAccessAssociatedIndependentCompany); }
        }

        /// <summary>
        /// Permission to allow an application user type entrepreneur for industry.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeIndustryEntrepreneur
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeIndustryEntrepreneur); }
        }

        /// <summary>
        /// Whether the license is a trial license.
        /// </summary>
        /// <returns>True if trial.</returns>
        public static bool IsTrial
        {
            // Trial, freemium and unpaid states are read as license features, so with no license
            // loaded all of them report false.
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.IsTrial); }
        }

        /// <summary>
        /// Whether the license is a freemium license.
        /// </summary>
        /// <returns>True if freemium.</returns>
        public static bool IsFreemium
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.IsFreemium); }
        }

        /// <summary>
        /// Whether the license is unpaid.
        /// </summary>
        /// <returns>True if unpaid.</returns>
        public static bool IsUnpaid
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.IsUnpaid); }
        }

        /// <summary>
        /// Reads the public data feature; false when no license is available.
        /// </summary>
        public static bool IsPublicData
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.IsPublicData); }
        }

        /// <summary>
        /// Permission to allow an application user type Draritix.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeDraritix
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeDraritix); }
        }

        /// <summary>
        /// Permission to allow an application user type Designer.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeDesigner
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeDesigner); }
        }

        /// <summary>
        /// Permission to allow an application user type User.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowUserTypeUser
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.UserTypeUser); }
        }

        /// <summary>
        /// Permission to allow using XML tables in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlXmlTable
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlXmlTable); }
        }

        /// <summary>
        /// Permission to allow using Internet tables in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlInternetTable
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlInternetTable); }
        }

        /// <summary>
        /// Reads the pipelined table functions feature; false when no license is available.
        /// </summary>
        public static bool AllowDraritixSqlPipelinedTableFunctions
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlPipelinedTableFunctions); }
        }

        /// <summary>
        /// Permission to allow using Excel tables in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlExcelTable
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlExcelTable); }
        }

        /// <summary>
        /// Permission to allow using Csv tables in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlCsvTable
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlCsvTable); }
        }

        /// <summary>
        /// Permission to allow using Json tables in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlJsonTable
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlJsonTable); }
        }

        /// <summary>
        /// Permission to allow using HTML tables in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlHtmlTable
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlHtmlTable); }
        }

        /// <summary>
        /// Permission to allow running some Draritix SQL functions on a file.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlExecuteFile
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlExecuteFile); }
        }

        /// <summary>
        /// Permission to allow using the synchronization statements in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlSynchronize
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlSynchronize); }
        }

        /// <summary>
        /// Permission to allow a data packet to be used as a local source in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDataPack
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDataPack); }
        }

        /// <summary>
        /// Permission to allow a data warehouse to be used as a local source in Draritix SQL.
        /// </summary>
        /// <returns>True if allowed.</returns>
        public static bool AllowDraritixSqlDataWarehousePack
        {
            get { return GetFeature((int)LicenseConstants.CryptoLicensingFeature.DraritixSqlDataWarehousePack); }
        }



        /// <summary>
        /// Does this license require user name validation.
        /// </summary>
        public static bool RequiresUserNameCheck
        {
            // The required checks below return a fixed true and do not depend on the license
            // content.
            get { return true; }
        }

        /// <summary>
        /// Does this license require machine name validation.
        /// </summary>
        public static bool RequiresMachineNameCheck
        {
            get { return true; }
        }

        /// <summary>
        /// Does this license require Draritix Cloud availability.
        /// </summary>
        public static bool RequiresDraritixCloudAvailableCheck
        {
            get { return true; }
        }

        /// <summary>
        /// Does this license require system compatibility validation.
        /// </summary>
        public static bool GetRequiresSystemCompatibilityCheck(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Asks the platform helper with true as the default, so the check runs unless
            // configured otherwise.
            return OsPlatformUtility.GetCheckSystemCompatibility(owner, executionOptions, true);
        }

        /// <summary>
        /// Does this license require free disk space check on the system folder.
        /// </summary>
        public static bool RequiresFreeDiskspaceSystemFolderCheck
        {
            get { return true; }
        }

        /// <summary>
        /// Does this license require VSTO maintenance.
        /// </summary>
        public static bool GetRequiresVstoMaintenance(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Asks the platform helper with true as the default, so maintenance runs unless
            // configured otherwise.
            return OsPlatformUtility.GetMaintainVsto(owner, executionOptions, true);
        }

        /// <summary>
        /// Does this license require Office compatibility validation.
        /// </summary>
        public static bool RequiresOfficeCompatibilityCheck
        {
            get { return true; }
        }

        /// <summary>
        /// Does this license require Windows update check.
        /// </summary>
        public static bool GetRequiresOsUpdateCheck(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Asks the platform helper with true as the default, so the update check runs unless
            // configured otherwise.
            return OsPlatformUtility.GetCheckSystemCompatibility(owner, executionOptions, true);
        }
    }
}
