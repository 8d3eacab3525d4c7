/*
 * Classifies the connected Exact Online subscription as accountancy, Premium and app developer,
 * checks that the product license allows that kind of subscription, and settles which customer
 * counts as the subscription owner. It runs in one pass: load system divisions and customers, then
 * query feature IDs on the company's main divisions until one answers, then derive and store the
 * three flags and apply the license module checks. For accountancy subscriptions it then replaces
 * the owner identity with the accountant found through the divisions. The owner code, ID and name
 * are validated before the partition scope is set, and any failure leaves with diagnostic entries
 * added to the exception's Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Exact.Web.Api.Models;
using CustomerCooperation = Exact.Web.Api.Models.CustomerCooperation;
using SystemDivision = Exact.Web.Api.Models.SystemDivision;

namespace Draritix.Data.Providers.ExactOnline
{
    partial class ExactOnlineProvider
    {
        /// <summary>
        /// Returns nothing and signals every rejection by throwing, so callers learn the outcome
        /// from the stored flags and owner properties or from the exception. Nothing in the method
        /// keeps its own result between calls. It reads and writes instance state: ConnectionsById,
        /// SystemDivisionRows, SubscriptionCustomerId, SubscriptionCustomerCode,
        /// SubscriptionCustomerName and SelectedPartitionCodes.
        /// </summary>
        private void PerformExactLicenseChecksUncached(
            GlobalState                owner
        ,   ExecutionOptions           executionOptions
        ,   SqlExecutionStep           sqlExecutionStep
        )
        {
            // These locals are declared outside the try so the outer catch can report how far the
            // run got. Each stays null or zero until its step runs. For example, a throw before
            // the division loop leaves tryCount at 0 and mainDivisions null, and the catch then
            // records no main-division entries at all.
            Exception?            firstException            = null;
            List<CustomerCooperation.Row>?
                                  customerCooperations      = null;
            int?                  activeMainDivision        = null;
            List<int>?            mainDivisions             = null;
            // Passed by reference to GetAccountantDivisionCode for each division probed, so the
            // callee's count carries over from one division to the next. Nothing else in this
            // method reads it.
            long                  customerIdLookupCount     = 0;

            // The raw arrays hold feature IDs as GetAvailableFeatureIds returned them. The
            // filtered arrays below are derived from them only after the non-empty checks, and
            // every 1 is dropped in that step.
            int[]?                accountancyFeaturesRaw    = null;
            int[]?                premiumFeaturesRaw        = null;
            int[]?                appDeveloperFeaturesRaw   = null;

            int[]?                accountancyFeatures       = null;
            int[]?                premiumFeatures           = null;
            int[]?                appDeveloperFeatures      = null;

            // tryCount counts every main division attempted, while allTriesAreKnown counts only
            // the failed attempts. Equal values after the loop mean no division answered, because
            // a successful attempt increments tryCount and then breaks before reaching the failure
            // counter.
            int                   tryCount                  = 0;
            int                   allTriesAreKnown          = 0;

            try
            {
                // The license info feeds only the naturalKey and contract code of the licence
                // exceptions thrown below. A null result passes null there instead of failing.
                LicenseInfo? licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                // The signed-in user's current division, as text, is handed to GetSystemDivisions.
                // When CurrentMe is null the argument is null.
                string? firstExactOnlineDivision = Authenticator.CurrentMe?.CurrentDivision.ToString();

                // Besides feeding SetSystemCustomers, this list is used again in the accountancy
                // branch. There it is scanned for an accountant, and the accountant's customer row
                // and main-division row are looked up in it.
                List<SystemDivision.Row> divisions =
                    GetSystemDivisions(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   null
                    ,   firstExactOnlineDivision
                    ,   null
                    );

                // Always.
                SetSystemCustomers(owner, executionOptions, divisions);

                // Read only after SetSystemCustomers has run on the divisions, and a null
                // ConnectionsById counts as zero customers. The value drives the trace text and
                // hasMultipleCustomers below, where more than one customer marks an accountancy
                // subscription.
                int customerCount                     = ConnectionsById?.Count ?? 0;

                // Each of the three request lists holds 1 besides the commented feature codes. The
                // 1 is stripped from every result after the non-empty check, so a result of just
                // [1] passes that check yet yields no features. The lists are fixed and the same
                // for every division tried.
                var subscriptionFeaturesAccountancy = new []
                                                      {
                                                          1
                                                      ,   62007 // V53.1
                                                      ,   62021 // Relation address reading
                                                      ,   62023 // Relation contact reading
                                                      ,   62033 // Activity reading
                                                      ,   62058 // Document reading
                                                      ,   62080 // Activity hours and mileage reading
                                                      };

                // The Premium request holds a single feature code besides 1. isPremiumSubscription
                // later becomes true exactly when the filtered Premium result is not empty.
                var subscriptionFeaturesPremium       = new[]
                                                        {
                                                            1
                                                        ,   50000 // Project management
                                                        };

                // https://start.exactonline.be/docs/HlpRestAPIResourcesDetails.aspx?name=SubscriptionLicenseSubscriptionFeatures
                var subscriptionFeaturesAppDeveloper  = new[]
                                                        {
                                                            1
                                                        ,   75021 // App::Apps
                                                        ,   75018 // App::ApiLimits
                                                        ,   75012 // App::Auditlogrequests
                                                        ,   75013 // App::Auditlogs
                                                        ,   75020 // App::AppMenu
                                                        ,   75029 // App::AppMenuTranslation
                                                        ,   75015 // App::HrmEmployeePhotos
                                                        ,   75014 // App::Customfields
                                                        ,   75016 // App::Customfieldvalues
                                                        ,   75017 // App::AppOauth2Connections
                                                        };

                // This object is read for its company ID and logon code. In the accountancy branch
                // its company fields are overwritten one by one, and the outer catch fetches the
                // user information again for its diagnostics.
                var                   userInformation           = GetUserInformation(owner, executionOptions);

                // A null userInformation and an empty CompanyId both land here. Past this check
                // the compiler's null analysis treats userInformation as non-null, which is why
                // later lines use it without the ?. operator.
                if (string.IsNullOrEmpty(userInformation?.CompanyId))
                {
                    // A missing company ID is raised as a system exception rather than a licence
                    // one, since without it no main divisions can be looked up.
                    throw new DraritixSystemException(
                        owner
                    ,   executionOptions
                    ,   "itgeneor761"
                    ,   "User company ID missing."
                    );
                }

                // The company ID selects its main divisions. ToList materialises them once,
                // because the list is enumerated by the loop and also reported by count and
                // content in the outer catch.
                mainDivisions =
                    GetDivisionIdsForCustomer(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   userInformation.CompanyId
                    ).ToList();

                // An empty list goes to the else branch, which throws. Inside this branch the loop
                // either breaks on success or the all-failed check throws, so the code after this
                // if/else runs only when one division answered all three feature queries.
                if (mainDivisions != null && mainDivisions.Any())
                {
                    // Each failed attempt's exception is kept. When every attempt fails, they are
                    // merged through SimplifyAggregateExceptions into a single cause for the
                    // thrown exception.
                    var cachedExceptions = new List<Exception>();

                    // Collects the IDs of failed divisions only, in the order tried; a division
                    // that succeeds is never appended. The capacity is only a starting size.
                    var knownDivisions = new StringBuilder(128);

                    // The feature codes are only accessible to CRM users 'LogOnCode' (?).
                    // Again no solution in the OData API (of 2020-12).
                    // So for now we use try/catch and test.
                    // This also means we will need to launch more main divisions depending on execution.

                    foreach (int mainDivisionForSubscription in mainDivisions)
                    {
                        // Incremented before the attempt, so it also counts the attempt that
                        // succeeds, and the trace shows a 1-based attempt number.
                        tryCount++;

                        // The division number as text is both what GetAvailableFeatureIds takes
                        // and what the traces and failure list show.
                        string mainDivisionAsString = $"{mainDivisionForSubscription}";

                        // Traces the attempt number, the company ID and logon code, the division
                        // being tried and the number of reachable customers. The logon code,
                        // customer count and division are also passed as structured parameters.
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"Try #{tryCount:N0}: an active division of company ID '{userInformation.CompanyId}' of logon code '{userInformation.LogOnCode}' is {mainDivisionAsString}. User has (potentially) access to {customerCount:N0} Exact Online subscriptions."
                        ,   "itgeneor496"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        ,   parameter2: customerCount
                        ,   parameter3: mainDivisionAsString
                        );

                        // All three queries must succeed for this division to be chosen. If the
                        // second or third throws, the arrays filled earlier in this attempt keep
                        // their values until the next division overwrites them. When no division
                        // succeeds, that partial accountancy result is what the outer catch
                        // reports.
                        try
                        {
                            // Determine the accountancy cooperations.
                            accountancyFeaturesRaw =
                                GetAvailableFeatureIds(
                                    owner
                                ,   executionOptions
                                ,   sqlExecutionStep
                                ,   mainDivisionAsString
                                ,   subscriptionFeaturesAccountancy
                                );

                            premiumFeaturesRaw =
                                GetAvailableFeatureIds(
                                    owner
                                ,   executionOptions
                                ,   sqlExecutionStep
                                ,   mainDivisionAsString
                                ,   subscriptionFeaturesPremium
                                );

                            appDeveloperFeaturesRaw =
                                GetAvailableFeatureIds(
                                    owner
                                ,   executionOptions
                                ,   sqlExecutionStep
                                ,   mainDivisionAsString
                                ,   subscriptionFeaturesAppDeveloper
                                );

                            // Set only after the third query returned, and the break then stops
                            // the loop at the first division that answered. Example: main
                            // divisions [101, 202], where 101 fails on the Premium query, give
                            // tryCount 1 and allTriesAreKnown 1. 202 then succeeds, giving
                            // tryCount 2 and activeMainDivision 202, and the check below sees 2
                            // against 1 and does not throw.
                            activeMainDivision = mainDivisionForSubscription;

                            break;
                        }
                        catch (Exception caught)
                        {
                            // Failures are swallowed per division and only traced as warnings, so
                            // the next main division still gets its turn.
                            cachedExceptions.Add(caught);

                            // Because only failures append here, the list in the exception below
                            // names exactly the divisions whose queries threw.
                            knownDivisions.AppendSeparated(mainDivisionForSubscription, ", ");

                            DraritixTrace.WriteLine(owner, executionOptions
                            ,   $"Ignore error on getting available features for division {mainDivisionAsString}: {caught}"
                            ,   "itgeneor812"
                            ,   LoggingLevel.Warning
                            );

                            // Only failed attempts increment this counter, which keeps it equal to
                            // tryCount exactly when no attempt broke out of the loop.
                            allTriesAreKnown++;
                        }
                    }

                    // Every main division failed. Example: [101, 202] both failing gives tryCount
                    // 2 and allTriesAreKnown 2, and the exception carries "101, 202" plus the
                    // merged causes. The final argument receives the tried text only when exactly
                    // one division was attempted; otherwise it is null.
                    if (tryCount == allTriesAreKnown)
                    {
                        string tried = knownDivisions.ToString();

                        // Uses translated message and hint keys. The tried list and the merged
                        // exceptions travel as separate arguments, so the division IDs stay
                        // readable apart from the error texts.
                        throw new DraritixSqlException(
                            owner
                        ,   executionOptions
                        ,   "itgeneor815"
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic815_user_message")
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic815_hint")
                        ,   null
                        ,   tried
                        ,   ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, cachedExceptions)
                        ,   false
                        ,   null
                        ,   false
                        ,   null
                        ,   allTriesAreKnown == 1 ? tried : null
                        );
                    }
                }
                else
                {
                    // Reached when the company has no main divisions, so no feature query can be
                    // made at all. The warning trace comes before a SQL exception with a
                    // translated message and hint.
                    DraritixTrace.WriteLine(owner, executionOptions
                    ,   "No active division on main customer. Available features can not be determined."
                    ,   "itgeneor813"
                    ,   LoggingLevel.Warning
                    );

                    throw new DraritixSqlException(
                           owner
                    ,      executionOptions
                    ,      "itgeneor814"
                    ,      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic814_user_message")
                    ,      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic814_hint")
                    );
                }

                // An absent or empty raw result raises a licence exception carrying the license's
                // natural key. Otherwise the filtered copy drops every 1; for example, raw [1,
                // 62021] becomes [62021].
                if (accountancyFeaturesRaw == null || !accountancyFeaturesRaw.Any())
                {
                    // Each licence exception in this method gets the license's natural key when it
                    // is known, and null otherwise.
                    throw new DraritixLicenceException(
                        owner
                    ,   executionOptions
                    ,   "itgenlic556"
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic556_user_message")
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic556_hint")
                    ,   naturalKey:
                        licenseInfo?.NaturalKey
                    );
                }
                else
                {
                    accountancyFeatures =
                        accountancyFeaturesRaw
                            .Where(u => u != 1)
                            .ToArray();
                }

                // The same rule applies to the Premium query. Raw [1] passes this check but
                // filters to an empty array, so isPremiumSubscription ends up false later rather
                // than raising an exception here.
                if (premiumFeaturesRaw == null || !premiumFeaturesRaw.Any())
                {
                    throw new DraritixLicenceException(
                        owner
                    ,   executionOptions
                    ,   "itgenlic838"
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic838_user_message")
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic838_hint")
                    ,   naturalKey:
                        licenseInfo?.NaturalKey
                    );
                }
                else
                {
                    premiumFeatures =
                        premiumFeaturesRaw
                            .Where(u => u != 1)
                            .ToArray();
                }

                // The same rule applies to the app developer query, with its own message keys.
                // After these three checks, all three filtered arrays are non-null, which the
                // later Any and Length calls rely on.
                if (appDeveloperFeaturesRaw == null || !appDeveloperFeaturesRaw.Any())
                {
                    throw new DraritixLicenceException(
                        owner
                    ,   executionOptions
                    ,   "itgenlic853"
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic853_user_message")
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic853_hint")
                    ,   naturalKey:
                        licenseInfo?.NaturalKey
                    );
                }
                else
                {
                    appDeveloperFeatures =
                        appDeveloperFeaturesRaw
                            .Where(u => u != 1)
                            .ToArray();
                }

                // Several customers reachable through ConnectionsById is the first reason checked
                // in the accountancy decision below.
                bool   hasMultipleCustomers =
                    customerCount > 1;

                // Only the first initial partition is used for the cooperation lookup. A missing
                // or empty first value throws before any cooperations are read.
                string? partition =
                 Authenticator.UserInitialPartitions
                    .FirstOrDefault();

                if (string.IsNullOrEmpty(partition))
                {
                    throw new DraritixSqlException(
                        owner
                    ,   executionOptions
                    ,   "itgeneor324"
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor324_user_message")
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor324_hint")
                    );
                }

                // The cooperation rows feed only the count threshold below and the outer
                // diagnostics.
                customerCooperations =
                    GetCustomerCooperations(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   partition
                    );

                // More than five cooperations counts as accountancy: 6 rows give true, 5 rows give
                // false.
                bool
                    isAccountancyCooperationsSubscription =
                        customerCooperations.Count > 5;

                // Determine if the subscription is for an accountant, or for an entrepreneur. Accountancy subscriptions contain more information, but prohibits
                // use in production.
                if (activeMainDivision == null)
                {
                    if (customerCount == 0)
                    {
                        // Must be one: itself.
                        throw new DraritixSqlException(
                            owner
                        ,   executionOptions
                        ,   "itgeneor299"
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor299_user_message")
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor299_hint")
                        );
                    }

                    if (customerCount == 1)
                    {
                        throw new DraritixSqlException(
                            owner
                        ,   executionOptions
                        ,   "itgeneor300"
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor300_user_message")
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor300_hint")
                        );
                    }

                    if (hasMultipleCustomers)
                    {
                        throw new DraritixSqlException(
                            owner
                        ,   executionOptions
                        ,   "itgeneor301"
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor301_user_message")
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor301_hint")
                        );
                    }
                }

                // Computed from the filtered array, so the requested 1 alone never makes this
                // true.
                bool isEOAccountancyCooperationsBasedFeatures =
                    accountancyFeatures.Any();

                bool isAccountancySubscription;

                // The reasons are tried in a fixed order, and only the first that holds is traced:
                // several customers, then accountancy features, then more than five cooperations.
                // Example: one customer, accountancy features [62021] and 8 cooperations give the
                // feature-based trace and true. All three underlying flags are traced separately
                // further down.
                if (hasMultipleCustomers)
                {
                    // Several customers wins regardless of features or cooperations, and the
                    // customer count is also passed as a parameter.
                    DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"The Exact Online subscription is for accountancy use since there are {customerCount:N0} customers attached."
                    ,   "itgeneor497"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: customerCount
                    );

                    isAccountancySubscription = true;
                }
                else if (isEOAccountancyCooperationsBasedFeatures)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"The Exact Online subscription is for accountancy use since it has {accountancyFeatures.Length:N0} accountancy properties set: {FormatFeatureIds(accountancyFeatures)}."
                    ,   "itgeneor498"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: accountancyFeatures.Length
                    );

                    isAccountancySubscription = true;
                }
                else if (isAccountancyCooperationsSubscription)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"The Exact Online subscription is for accountancy use since it has {customerCooperations.Count:N0} customer cooperations."
                    ,   "itgeneor499"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: customerCooperations.Count
                    );

                    isAccountancySubscription = true;
                }
                else
                {
                    // Reached only with at most one customer, no accountancy feature other than 1,
                    // and at most five cooperations.
                    DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"The Exact Online subscription is NOT for accountancy use."
                    ,   "itgeneor500"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    );

                    isAccountancySubscription = false;
                }

                // The three setters store the classification before the license checks, so the
                // flags are recorded even when a licence exception follows.
                SetIsExactOnlineAccountancySubscription(
                    owner
                ,   executionOptions
                ,   isAccountancySubscription
                );

                bool isPremiumSubscription =
                    premiumFeatures.Any();

                // The Premium and app developer flags do not depend on the accountancy chain. Each
                // rests only on its own filtered feature list being non-empty.
                SetIsExactOnlinePremiumSubscription(
                    owner
                ,   executionOptions
                ,   isPremiumSubscription
                );

                bool isAppDeveloperSubscription =
                    appDeveloperFeatures.Any();

                SetIsExactOnlineAppDeveloperSubscription(
                    owner
                ,   executionOptions
                ,   isAppDeveloperSubscription
                );

                // Based on the above.
                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Is Exact Online Accountancy Subscription: {isAccountancySubscription}."
                    ,   "itgeneor891"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: isAccountancySubscription
                    );

                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"- Exact Online subscription has accountancy-only features: {isEOAccountancyCooperationsBasedFeatures}."
                    ,   "itgeneor892"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: isEOAccountancyCooperationsBasedFeatures
                    );

                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"- Exact Online subscription has associated divisions from other customers: {hasMultipleCustomers}."
                    ,   "itgeneor368"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: hasMultipleCustomers
                    );

                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"- Exact Online subscription has customer cooperations: {isAccountancyCooperationsSubscription}."
                    ,   "itgeneor369"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: isAccountancyCooperationsSubscription
                    );

                // Queried after the three setters have stored their flags, and traced next to
                // them.
                bool isEntrepreneurSubscription =
                    GetIsExactOnlineEntrepreneurSubscription(
                        owner
                    ,   executionOptions
                    );

                // Based on the above.
                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Is Exact Online Entrepreneur Subscription: {isEntrepreneurSubscription}."
                    ,   "itgeneor370"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: isEntrepreneurSubscription
                    );

                // The Premium trace lists the filtered codes through FormatFeatureIds, so 1 never
                // appears in it.
                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Is Exact Online Premium Subscription: {isPremiumSubscription}, based on {premiumFeatures.Length:N0} Premium features: {FormatFeatureIds(premiumFeatures)}."
                    ,   "itgeneor690"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: isPremiumSubscription
                    ,   parameter3: premiumFeatures.Length
                    );

                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Is Exact Online App Developer Subscription: {isAppDeveloperSubscription}."
                    ,   "itgeneor700"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: isAppDeveloperSubscription
                    );

                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Exact Online environment type: {Feature1} (Premium: {isPremiumSubscription}, accountancy: {isAccountancySubscription}, app developer: {isAppDeveloperSubscription})."
                    ,   "itgeneor915"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: Feature1
                    );

                // This inner try wraps only the license module checks. Its catch tags the
                // exception with the classification flags, and the outer catch then adds the wider
                // state.
                try
                {
                    // Without the accountant module, an accountancy subscription is refused below
                    // and a non-accountancy one passes with a trace. With the module, the else-if
                    // branches only trace which associated-company right the license holds and
                    // never throw.
                    bool userLicensedForExactAccountants =
                        LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlineSubscriptionAccountant");

                    if (!userLicensedForExactAccountants)
                    {
                        // The message choice depends on entrepreneur access: itgenlic528 when the
                        // entrepreneur module is licensed, itgenlic238 when it is not. Both format
                        // the owner code and name into the translated message.
                        if (isAccountancySubscription)
                        {
                            if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlineSubscriptionEntrepreneur"))
                            {
                                // When the license file does not allow access to accountants, but one can access entrepreneurs.

                                throw new DraritixLicenceException(
                                      owner
                                ,     executionOptions
                                ,     "itgenlic528"
                                ,     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic528_user_message_par2")
                                                       .FormatSafe(SubscriptionCustomerCode, SubscriptionCustomerName)
                                ,     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic528_hint")
                                ,     naturalKey:
                                      licenseInfo?.NaturalKey
                                );
                            }
                            else
                            {
                                // When the license file does not allow access to accountants and one can not even access entrepreneurs.

                                throw new DraritixLicenceException(
                                      owner
                                ,     executionOptions
                                ,     "itgenlic238"
                                ,     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic238_user_message_par2")
                                                       .FormatSafe(SubscriptionCustomerCode, SubscriptionCustomerName)
                                ,     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic238_hint")
                                ,     naturalKey:
                                      licenseInfo?.NaturalKey
                                );
                            }
                        }

                        // Reached only for non-accountancy subscriptions, since both accountancy
                        // branches above throw.
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"License does not allow accountancy use, but no problem: the Exact Online subscription is for non-accountants."
                        ,   "itgeneor501"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }

                    // Extra check: the license may be for use by accountants to access their own division or someone else's division (often for cloning).
                    // For the former usage the rights 'UserTypeAccountantReadWriteAccessAssociatedIndependentCompany'
                    // For the latter usage the rights 'UserTypeAccountantReadAccessAssociatedIndependentCompany' or
                    // 'UserTypeAccountantReadWriteAccessAssociatedIndependentCompany'.

                    else if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeAccountantReadWriteAccessAssociatedIndependentCompany"))
                    {
                        // The read/write right is checked before the read-only right, and each
                        // branch merely traces which one applies.
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"License covers accountancy use including read/write to independent companies, so no need to check whether it is an accountant."
                        ,   "itgeneor502"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }
                    else if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeAccountantReadAccessAssociatedIndependentCompany"))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"License covers accountancy use include read-access to independent companies, so no need to check whether it is an accountant."
                        ,   "itgeneor503"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"License covers accountancy use without read or write access to independent companies, so no need to check whether it is an accountant."
                        ,   "itgeneor504"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }

                    // Without the entrepreneur module, only accountancy subscriptions get through.
                    // Example: accountant module present, entrepreneur module absent and
                    // isAccountancySubscription false end in itgenlic529, which names the owner
                    // and the license contract code.
                    bool userLicensedForExactEntrepreneurs =
                        LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlineSubscriptionEntrepreneur");

                    if (!userLicensedForExactEntrepreneurs)
                    {
                        // When the license file does not allow access to entrepreneurs and the subscription is not an accountancy
                        // subscription.

                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"The Draritix agreement does not cover use by entrepreneurs."
                        ,   "itgeneor505"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );

                        // Together with the earlier check, a license with neither module refuses
                        // every subscription: accountancy ones with itgenlic238 and the rest here
                        // with itgenlic529.
                        if (!isAccountancySubscription)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                            ,   $"The Exact Online subscription is for entrepreneurs and not for accountants."
                            ,   "itgeneor506"
                            ,   LoggingLevel.Warning
                            ,   parameter1: userInformation.LogOnCode
                            );

                            throw new DraritixLicenceException(
                                    owner
                                ,   executionOptions
                                ,   "itgenlic529"
                            ,       Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic529_user_message_par3")
                                            .FormatSafe(SubscriptionCustomerName, SubscriptionCustomerCode, licenseInfo?.LicenseContractCode)
                            ,       Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic529_hint")
                            ,       naturalKey:
                                    licenseInfo?.NaturalKey
                                );
                        }

                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"Draritix license does cover not entrepreneur use, but no problem: the Exact Online subscription is for non-entrepreneurs."
                        ,   "itgeneor507"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"License covers entrepreneur use, so no need to check whether it is an entrepreneur."
                        ,   "itgeneor508"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }

                    // Premium is checked independently of the two checks above. Without the
                    // Premium module, a subscription with any filtered Premium feature is refused
                    // with itgenlic839, while a non-Premium one only traces.
                    if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlineSubscriptionPremium"))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"The Draritix agreement does not cover use with Exact Online Premium."
                        ,   "itgeneor691"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );

                        if (isPremiumSubscription)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                            ,   $"The Exact Online subscription is Premium."
                            ,   "itgeneor692"
                            ,   LoggingLevel.Warning
                            ,   parameter1: userInformation.LogOnCode
                            );

                            throw new DraritixLicenceException(
                                    owner
                                ,   executionOptions
                                ,   "itgenlic839"
                            ,       Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic839_user_message_par3")
                                            .FormatSafe(SubscriptionCustomerName, SubscriptionCustomerCode, licenseInfo?.LicenseContractCode)
                            ,       Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic839_hint")
                            ,       naturalKey:
                                    licenseInfo?.NaturalKey
                                );
                        }

                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"Draritix license does cover not Premium use, but no problem: the Exact Online subscription is non-Premium."
                        ,   "itgeneor693"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                        ,   $"License covers Premium use, so no need to check whether it is a Premium subscription."
                        ,   "itgeneor694"
                        ,   LoggingLevel.Info
                        ,   parameter1: userInformation.LogOnCode
                        );
                    }
                }
                catch (Exception ex)
                {
                    // These are the same flags that drove the decisions, attached so a licence
                    // rejection can be explained afterwards. The bare throw then rethrows the
                    // original exception with its stack intact.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-subscription", isEOAccountancyCooperationsBasedFeatures);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-cooperations", isAccountancyCooperationsSubscription);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-customers", hasMultipleCustomers);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-subscription-merged", isAccountancySubscription);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-premium-subscription", isPremiumSubscription);

                    throw;
                }

                // For an accountancy subscription the owner becomes the accountant that one of the
                // divisions points to, not the logged-on company.
                if (isAccountancySubscription)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Add customer name for accountancy subscription."
                    ,   "itgeneor672"
                    ,   LoggingLevel.Info
                    );

                    Guid? firstFoundAccountantId = null;

                    // Reset here and then overwritten by each failing division. After the loop it
                    // therefore holds the most recent failure, not the earliest.
                    firstException = null;

                    // Collects one entry per division probed, e.g. "A: no accountant, B: error X,
                    // C: has accountant ID". It is attached to the exception when no accountant is
                    // found.
                    StringBuilder report = new StringBuilder(1024);

                    // Divisions are probed in list order, and the loop stops at the first one that
                    // yields an accountant ID. A failure on one division is traced and the next is
                    // tried.
                    foreach (var division in divisions)
                    {
                        string divisionAsString = $"{division.Code}";

                        try
                        {
                            // The lookup counter goes by reference, so the callee adds to one
                            // running total across all divisions.
                            var divisionCustomerId =
                                GetAccountantDivisionCode(
                                        owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , divisionAsString
                                        , ref customerIdLookupCount);

                            // A null result means this division has no accountant; that is noted
                            // in the report and the loop moves on.
                            if (divisionCustomerId != null)
                            {
                                firstFoundAccountantId = divisionCustomerId;

                                DraritixTrace.WriteLine(owner, executionOptions
                                    ,   $"The division '{divisionAsString}' uses the accountant with ID '{firstFoundAccountantId}'."
                                    ,   "itgeneor509"
                                    ,   LoggingLevel.Info
                                    ,   parameter1: userInformation.LogOnCode
                                    ,   parameter2: divisionAsString
                                    );

                                report.AppendSeparated($"{divisionAsString}: has accountant ID", ", ");

                                break;
                            }

                            report.AppendSeparated($"{divisionAsString}: no accountant", ", ");
                        }
                        catch (Exception exFirstCustomer)
                        {
                            firstException = exFirstCustomer;
                            var errCode = exFirstCustomer.GetMessageCode(owner, executionOptions, "itgeneor619");

                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"The accountant of division '{divisionAsString}' can not be determined due to message with code {errCode}."
                                ,   "itgeneor608"
                                ,   LoggingLevel.Warning
                                ,   parameter1: userInformation.LogOnCode
                                ,   parameter2: divisionAsString
                                ,   parameter3: errCode
                                );

                            report.AppendSeparated($"{divisionAsString}: error {errCode}", ", ");
                        }
                    }

                    // With no accountant found, the outcome depends on whether any division
                    // failed. Without failures, a new system exception lists all three feature
                    // sets; with failures, the latest one is rethrown with the analysis attached.
                    // The report is first shortened through CutOutWithEllipsis with a limit of
                    // 2048.
                    if (!firstFoundAccountantId.HasValue)
                    {
                        string analysis = report.ToString().CutOutWithEllipsis(2048);

                        if (firstException == null)
                        {
                            // The text forms of the feature sets go into the message and into
                            // separate Data keys. The outer catch writes the same key names again,
                            // so both writes land in one Data entry.
                            var accountancyFeaturesText    = FormatFeatureIds(accountancyFeatures);
                            var premiumFeaturesText        = FormatFeatureIds(premiumFeatures);
                            var appDeveloperFeaturesText   = FormatFeatureIds(appDeveloperFeatures);

                            // Listing the feature sets in the message shows which features led to
                            // an accountancy classification for which no accountant could be
                            // found.
                            var ex = new DraritixSystemException(
                                    owner
                                ,   executionOptions
                                ,   "itgeneor626"
                                ,   $"The subscription is an accountancy subscription, but no division was found to retreive accountant information from. Accountancy features: {accountancyFeaturesText}. Premium features: {premiumFeaturesText}. App developer features: {appDeveloperFeaturesText}."
                                );

                            // The classification flags are added under the same keys the inner
                            // license-check handler uses, so both paths report them alike.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountancy-analysis", analysis);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountancy-features", accountancyFeaturesText);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-premium-features", premiumFeaturesText);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-app-developer-features", appDeveloperFeaturesText);

                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-subscription", isEOAccountancyCooperationsBasedFeatures);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-cooperations", isAccountancyCooperationsSubscription);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-customers", hasMultipleCustomers);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-accountancy-subscription-merged", isAccountancySubscription);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-eol-premium-subscription", isPremiumSubscription);

                            throw ex;
                        }

                        // Basics for an answer is present, but we could not collect any information about an
                        // accountant telephone number or email address.
                        firstException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountancy-analysis", analysis);

                        // Rethrows the stored exception object. Its Data now carries the division
                        // analysis in addition to what it already held.
                        throw firstException;
                    }

                    // The accountant's ID replaces the owner ID and, as text, becomes the company
                    // ID in the user information.
                    SubscriptionCustomerId =
                        firstFoundAccountantId.Value;

                    userInformation.CompanyId =
                        $"{firstFoundAccountantId}";

                    // The owner code and name and every company detail field are cleared first.
                    // Any value not found again below therefore stays null rather than keeping
                    // data of the logged-on company.
                    SubscriptionCustomerCode =
                        null;

                    SubscriptionCustomerName =
                        null;

                    userInformation.CompanyCity =
                        null;

                    userInformation.CompanyCoCNumber =
                        null;

                    userInformation.CompanyCountry =
                        null;

                    userInformation.CompanyCurrencyCode =
                        null;

                    userInformation.CompanyEmailAddress =
                        null;

                    userInformation.CompanyGlnNumber =
                        null;

                    userInformation.CompanyName =
                        null;

                    userInformation.CompanyPhone =
                        null;

                    userInformation.CompanyPostalCode =
                        null;

                    userInformation.CompanyRsinNumber =
                        null;

                    userInformation.CompanySiretNumber =
                        null;

                    userInformation.CompanyState =
                        null;

                    userInformation.CompanyVatNumber =
                        null;

                    userInformation.CompanyWageTaxNumber =
                        null;

                    userInformation.CompanyWebSite =
                        null;

                    userInformation.CompanyBic =
                        null;

                    userInformation.CompanyIban =
                        null;

                    // Finds the accountant's customer row among the divisions. When none exists,
                    // the code and name stay null, and the validation below rejects the empty code
                    // with itgeneor338.
                    var customer =
                        divisions
                            .FirstOrDefault(u => u.CustomerId  == firstFoundAccountantId);

                    if (customer != null)
                    {
                        if (SubscriptionCustomerId != customer.CustomerId)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner ID from '{SubscriptionCustomerId}' to '{customer.CustomerId}' (accountants only)."
                                ,   "itgeneor510"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            SubscriptionCustomerId = customer.CustomerId;
                            userInformation.CompanyId = $"{SubscriptionCustomerId}";
                        }

                        // Because the code and name were just cleared, these comparisons differ
                        // whenever the row carries a value. The row's code and name are then
                        // copied and traced, and the name is mirrored into CompanyName.
                        if (SubscriptionCustomerCode != customer.CustomerCode)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner code from '{SubscriptionCustomerCode}' to '{customer.CustomerCode}' (accountants only)."
                                ,   "itgeneor511"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            SubscriptionCustomerCode = customer.CustomerCode;
                        }

                        if (SubscriptionCustomerName != customer.CustomerName)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner name from '{SubscriptionCustomerName}' to '{customer.CustomerName}' (accountants only)."
                                ,   "itgeneor512"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            SubscriptionCustomerName = customer.CustomerName;
                            userInformation.CompanyName = SubscriptionCustomerName;
                        }
                    }

                    // Contact details come only from the accountant's main division. A customer
                    // whose rows include no main division keeps every detail field null.
                    var hit =
                        divisions
                            .FirstOrDefault(u=>
                                                u.CustomerId == firstFoundAccountantId
                                         && u.IsMainDivision
                                           );

                    if (hit != null)
                    {
                        // Each detail is copied only when the row's value is non-empty, and the
                        // same rule holds for every field in this block. For example, an empty
                        // phone on the row leaves CompanyPhone null from the clearing above.
                        if (!string.IsNullOrEmpty(hit.Phone))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner phone from '{userInformation.CompanyPhone}' to '{hit.Phone}' (accountants only)."
                                ,   "itgeneor513"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyPhone = hit.Phone;
                        }

                        if (!string.IsNullOrEmpty(hit.Website))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner website from '{userInformation.CompanyWebSite}' to '{hit.Website}' (accountants only)."
                                ,   "itgeneor514"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyWebSite = hit.Website;
                        }

                        if (!string.IsNullOrEmpty(hit.SiretNumber))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner SIRET number from '{userInformation.CompanySiretNumber}' to '{hit.SiretNumber}' (accountants only)."
                                ,   "itgeneor515"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanySiretNumber = hit.SiretNumber;
                        }

                        if (!string.IsNullOrEmpty(hit.RsinNumber))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner RSIN number from '{userInformation.CompanyRsinNumber}' to '{hit.RsinNumber}' (accountants only)."
                                ,   "itgeneor686"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyRsinNumber = hit.RsinNumber;
                        }

                        if (!string.IsNullOrEmpty(hit.CustomerCity))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner city from '{userInformation.CompanyCity}' to '{hit.CustomerCity}' (accountants only)."
                                ,   "itgeneor556"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyCity = hit.CustomerCity;
                        }

                        if (!string.IsNullOrEmpty(hit.CustomerEmail))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner email address from '{userInformation.CompanyEmailAddress}' to '{hit.CustomerEmail}' (accountants only)."
                                ,   "itgeneor557"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyEmailAddress = hit.CustomerEmail;
                        }

                        if (!string.IsNullOrEmpty(hit.ChamberOfCommerceNumber))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner CoC number from '{userInformation.CompanyCoCNumber}' to '{hit.ChamberOfCommerceNumber}' (accountants only)."
                                ,   "itgeneor558"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyCoCNumber = hit.ChamberOfCommerceNumber;
                        }

                        if (!string.IsNullOrEmpty(hit.Currency))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner currency code from '{userInformation.CompanyCurrencyCode}' to '{hit.Currency}' (accountants only)."
                                ,   "itgeneor850"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyCurrencyCode = hit.Currency;
                        }

                        if (!string.IsNullOrEmpty(hit.VatNumber))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner VAT number from '{userInformation.CompanyVatNumber}' to '{hit.VatNumber}' (accountants only)."
                                ,   "itgeneor516"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyVatNumber = hit.VatNumber;
                        }

                        if (!string.IsNullOrEmpty(hit.Postcode))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner postcode from '{userInformation.CompanyPostalCode}' to '{hit.Postcode}' (accountants only)."
                                ,   "itgeneor793"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyPostalCode = hit.Postcode;
                        }

                        if (!string.IsNullOrEmpty(hit.State))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner state from '{userInformation.CompanyState}' to '{hit.State}' (accountants only)."
                                ,   "itgeneor792"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyState = hit.State;
                        }

                        if (!string.IsNullOrEmpty(hit.Country))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions
                                ,   $"Adapt Exact Online subscription owner country from '{userInformation.CompanyCountry}' to '{hit.Country}' (accountants only)."
                                ,   "itgeneor791"
                                ,   LoggingLevel.Info
                                ,   parameter1: userInformation.LogOnCode
                                );

                            userInformation.CompanyCountry = hit.Country;
                        }
                    }
                }
                else
                {
                    // On this path the method leaves the owner properties and user information as
                    // they were on entry.
                    DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Customer name is already correct since not an accountancy subscription."
                    ,   "itgeneor673"
                    ,   LoggingLevel.Info
                    );
                }

                // These traces report the final owner identity and details, whichever branch ran.
                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Subscription owner ID '{SubscriptionCustomerId}', code '{SubscriptionCustomerCode}': {SubscriptionCustomerName}."
                    ,   "itgeneor517"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: SubscriptionCustomerCode
                    ,   parameter3: SubscriptionCustomerName
                    );

                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Subscription owner phone '{userInformation.CompanyPhone}', website '{userInformation.CompanyWebSite}', SIRET '{userInformation.CompanySiretNumber}', RSIN number '{userInformation.CompanyRsinNumber}', VAT number '{userInformation.CompanyVatNumber}', CoC number '{userInformation.CompanyCoCNumber}', city '{userInformation.CompanyCity}', email '{userInformation.CompanyEmailAddress}'."
                    ,   "itgeneor518"
                    ,   LoggingLevel.Info
                    ,   parameter1: userInformation.LogOnCode
                    ,   parameter2: userInformation.CompanyPhone
                    ,   parameter3: userInformation.CompanyWebSite
                    ,   parameter4: userInformation.CompanyVatNumber
                    ,   parameter5: userInformation.CompanyCoCNumber
                    ,   parameter6: userInformation.CompanyCity
                    ,   parameter7: SubscriptionCustomerName
                    ,   parameter8: SubscriptionCustomerCode
                    );

                DraritixTrace.WriteLine(owner, executionOptions
                ,   $"Total number of system divisions: {divisions.Count:N0}"
                ,   "itgeneor519"
                ,   LoggingLevel.Info
                ,   parameter1: userInformation.LogOnCode
                ,   parameter2: divisions.Count
                );

                // The checks run in a fixed order: a code of exactly "1", then an empty code, then
                // a missing ID, then an empty name; the first failure decides the exception.
                // SelectedPartitionCodes is assigned only after all four pass, so a rejected owner
                // leaves the partition scope as it was.
                if (SubscriptionCustomerCode == "1")
                {
                    // Zoeken naar property 'SUBSCRIPTION_CUSTOMER_CODE' of de waarde '1'.
                    // Yeah, also for accountants and their customers.
                    throw new ValidationException(
                            owner
                        ,   executionOptions
                        ,   "itgeneor213"
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor213_user_message_par1")
                                              .FormatSafe(SubscriptionCustomerCode)
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor213_hint")
                        );
                }

                // This also catches an accountancy subscription where no customer row matched the
                // accountant, since the code was cleared and never refilled.
                if (string.IsNullOrEmpty(SubscriptionCustomerCode))
                {
                    throw new ValidationException(
                                owner
                        ,   executionOptions
                        ,   "itgeneor338"
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor338_user_message")
                        );
                }

                // On the accountancy path this holds the accountant ID set above; on the other
                // path it keeps whatever value it had on entry.
                if (!SubscriptionCustomerId.HasValue)
                {
                    throw new ValidationException(
                                owner
                        ,   executionOptions
                        ,   "itgeneor340"
                        ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor340_user_message")
                        );
                }

                if (string.IsNullOrEmpty(SubscriptionCustomerName))
                {
                    throw new ValidationException(
                        owner
                    ,   executionOptions
                    ,   "itgeneor339"
                    ,   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor339_user_message")
                    );
                }

                // Scope for the connection is the initial partition.
                SelectedPartitionCodes =
                    Authenticator.UserInitialPartitions;

                // Reads SystemDivisionRows and fetches the user information again, so it reports
                // stored state rather than the local divisions list.
                DraritixTrace.WriteLine(owner, executionOptions
                    ,   $"Found a total of {SystemDivisionRows?.Count:N0} system divisions."
                    ,   "itgeneor520"
                    ,   LoggingLevel.Info
                    ,   parameter1: GetUserInformation(owner, executionOptions)?.LogOnCode
                    ,   parameter2: SystemDivisionRows?.Count
                    );
            }
            catch (Exception ex)
            {
                // Handles every failure in the method, including the ones rethrown by inner
                // handlers. It adds progress and state to the exception's Data and then rethrows
                // with a bare throw, keeping the original stack. tryCount, activeMainDivision and
                // the feature arrays show how far the run got.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-feature-try-count", tryCount);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-main-customer-active-division", activeMainDivision);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-subscription-customer-code", SubscriptionCustomerCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-subscription-customer-name", SubscriptionCustomerName);
                // The filtered arrays are still null when the failure came before the filtering
                // checks, for example at the all-divisions-failed exception. JoinNull receives
                // them as they are.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountancy-features", StringifyFormat.JoinNull(", ", accountancyFeatures));
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-premium-features", StringifyFormat.JoinNull(", ", premiumFeatures));
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-app-developer-features", StringifyFormat.JoinNull(", ", appDeveloperFeatures));

                // Counts are recorded for every non-null collection, but the item lists only when
                // there are at most ten entries. Example: 12 connections record the count 12 and
                // no list.
                if (ConnectionsById != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-count", ConnectionsById.Count);

                    if (ConnectionsById.Count <= 10)
                    {
                        // Each connection is listed through its Summary; the division and
                        // cooperation lists below use Label.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-list", StringifyFormat.JoinNull(", ", ConnectionsById.Select(u=>u.Value.Summary)));
                    }
                }

                if (SystemDivisionRows != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-division-count", SystemDivisionRows.Count);

                    if (SystemDivisionRows.Count <= 10)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-division-list", StringifyFormat.JoinNull(", ", SystemDivisionRows.Select(u=>u.Label)));
                    }
                }

                if (customerCooperations != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-cooperations-count", customerCooperations.Count);

                    if (customerCooperations.Count <= 10)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-cooperations-list", StringifyFormat.JoinNull(", ", customerCooperations.Select(u=>u.Label)));
                    }
                }

                if (mainDivisions != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-main-divisions-count", mainDivisions.Count);

                    if (mainDivisions.Count <= 10)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-main-divisions-list", StringifyFormat.JoinNull(", ", mainDivisions));
                    }
                }

                // The accountancy entry uses the raw result and marks an array that was never
                // assigned as "is null". This separates a failure before any feature query from an
                // answer that came back empty.
                if (accountancyFeaturesRaw == null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-accountancy-feature-count", "is null");
                }
                else
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-accountancy-feature-count", accountancyFeaturesRaw.Length);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-accountancy-features", StringifyFormat.JoinNull(", ", accountancyFeaturesRaw));
                }

                if (premiumFeatures == null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-premium-feature-count", "is null");
                }
                else
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-premium-feature-count", premiumFeatures.Length);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-premium-features", StringifyFormat.JoinNull(", ", premiumFeatures));
                }

                // The licenseInfo and userInformation from the try block are out of scope here, so
                // both are fetched again. Either may be null, and the entries then record null.
                LicenseInfo ?licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-key-id", licenseInfo?.Id);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", licenseInfo?.KeyFileOrigin);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", licenseInfo?.IsOpenDataLicense);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant"));
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", licenseInfo?.IsFreemiumLicense);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", licenseInfo?.IsOpenDataLicense == true);

                UserInformation? userInformation = GetUserInformation(owner, executionOptions);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-id", userInformation?.CompanyId);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-name", userInformation?.CompanyName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-logoncode", userInformation?.LogOnCode);

                // Rethrows with the original stack, now carrying all the entries added above.
                throw;
            }
        }
    }
}
