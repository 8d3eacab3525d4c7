/*
 * Finds out which kinds of subscription the logged-on user's connection to the accounting service
 * belongs to (accountancy, premium, app developer), checks them against the current license, and
 * settles which customer owns the subscription. It loads the system divisions and tries the user's
 * main divisions one by one until one answers all three feature queries. The answers become flags
 * stored through the SetIsExactOnline… setters, and a license exception is thrown when the license
 * does not permit the detected kind of subscription. For an accountancy subscription it finds the
 * accountant customer through the divisions, clears the owner and company fields and refills them
 * from the matching division, then requires owner code, ID and name to be filled. Any failure is
 * rethrown after diagnostic values are attached to its Data dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Exact.Web.Api.Models.SystemDivision;
using Exact.Web.Api.Models.CustomerCooperation;


// ReSharper disable once CheckNamespace

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineProvider
{
    /// <summary>
    /// Returns nothing; its results are side effects on provider state: the three subscription
    /// flags, SubscriptionCustomerId, Code and Name, the company fields of UserInformation and
    /// SelectedPartitionCodes. Otherwise it throws. UserInformation must hold a non-empty CompanyId
    /// before the call, or the method throws before any division is queried.
    /// </summary>
    private void getCurrentSubscriptionFeatures(GlobalState owner, ExecutionOptions options, SqlExecutionStep sqlExecutionStep)
    {
        // These locals are declared outside the outer try so that the outer catch can report how
        // far the method got. A value still null or zero there means the step that fills it was
        // not reached.
        List<Exact.Web.Api.Models.CustomerCooperation.Row> customerCooperations = null;
        // The Available arrays are the matching Active arrays filtered to positive values. Each
        // stays null until the null-or-empty check for its Active array has passed.
        int[]     lAvailableAccountantsFeatureTypes   = null;
        int[]     lAvailablePremiumFeatureTypes       = null;
        int[]     lAvailableDeveloperFeatureTypes     = null;
        // Passed by ref to every GetMainDivisionCustomerId call, so whatever one call leaves in it
        // is what the next division's call receives.
        long      totalActivePaginate                 = 0;
        List<int> lCompanyIds                         = null;
        int[]     lActiveAccountantsFeatureTypes      = null;
        int[]     lActivePremiumFeatureTypes          = null;
        int[]     lActiveDeveloperFeatureTypes        = null;
        // Counts attempts in the feature loop, including the one that succeeds, and is reported
        // under draritix-eol-feature-try-count on failure.
        int?      tryCount                            = 0;
        // Counts divisions whose feature queries threw. When it equals the number of main
        // divisions, every division has failed.
        int?      activeCustomerCompany               = 0;
        // Holds the first division whose three feature queries all returned. It is reported in the
        // outer catch.
        int?      activeDivisionCode                  = null;

        try
        {
            // The current user's CurrentDivision becomes the main division code passed to
            // GetSystemDivisions. If GetCurrentMe returns null, the null-conditional makes the
            // whole text null instead of throwing.
            var currentMe = GetConnection().GetCurrentMe();

            var mainDivisionCodeText = currentMe?.CurrentDivision.ToString();

            // Find all SystemDivisions to figure out whether the subscription is used by accountants.

            var systemDivisions = GetSystemDivisions(owner, options, sqlExecutionStep, null, mainDivisionCodeText, null);

            // divisionCount below is read from the divisionCustomers field after this call, not
            // from systemDivisions, so this call has to come first.
            SetSystemCustomers(owner, options, systemDivisions);

            // Zero when divisionCustomers is null. A value above one later marks accountancy use:
            // 3 customers gives true, 1 gives false.
            var divisionCount = divisionCustomers?.Count ?? 0;

            // Current way of detection is based on single features; could be extended with more fine grained features.

            int[] lAccountantsFeatureTypes = [1, 62001, 62007, 62021, 62023, 62033, 62058, 62080];
            // Each list goes to GetActiveFeatureTypes in its own call for the chosen division, so
            // one division costs three queries.
            int[] lDeveloperFeatureTypes   = [1, 50000];
            // Each candidate list starts with 1. Only the positive values that come back count as
            // available features.
            int[] lPremiumFeatureTypes     = [1, 75021, 75018, 75012, 75013, 75020, 75029, 75015, 75014, 75016, 75017];

            // Covers both a null UserInformation and a null or empty company ID. Both throw before
            // any division is queried.
            if (string.IsNullOrEmpty(UserInformation?.CompanyId))
            {
                throw new DraritixSystemException(owner, options, "itgeneor761", "User company ID missing.");
            }

            // ToList materialises the divisions once, so the loop and the all-failed count
            // comparison see the same items.
            lCompanyIds = GetMainDivisionCodes(owner, options, sqlExecutionStep, UserInformation.CompanyId).ToList();

            // An empty list takes the else branch and throws. So past this if/else, the feature
            // arrays were filled by a division that answered all three queries.
            if (lCompanyIds != null
                && lCompanyIds.Any())
            {
                // Failures are gathered so that, if every division fails, a single exception can
                // carry all of them along with the comma-separated list of failed divisions.
                List<Exception> exceptions = [];
                var             exceptionCompaniesBuilder = new StringBuilder(128);

                foreach (var lDivision in lCompanyIds)
                {
                    // Incremented before the attempt, so on success it equals the 1-based position
                    // of the winning division. If the first fails and the second succeeds, it ends
                    // at 2.
                    tryCount++;

                    var lDivisionText = $"{lDivision}";

                    // divisionCount in this trace is the number of division customers found
                    // earlier, not the number of main divisions being tried.
                    DraritixTrace.WriteLine(owner, options, $"Try #{tryCount:N0}: an active division of company ID '{UserInformation.CompanyId}' of logon code '{UserInformation.LogOnCode}' is {lDivisionText}. User has (potentially) access to {divisionCount:N0} Exact Online subscriptions.", logCode: "itgeneor496", logonCode: UserInformation.LogOnCode, quantity: divisionCount, parameter1: lDivisionText);

                    // The three queries run in order, and a throw abandons the rest for this
                    // division. An array filled before the throw is overwritten by the next
                    // division that succeeds, and if none does the method throws anyway.
                    try
                    {
                        lActiveAccountantsFeatureTypes = GetActiveFeatureTypes(owner, options, sqlExecutionStep, lDivisionText, lAccountantsFeatureTypes);
                        lActivePremiumFeatureTypes     = GetActiveFeatureTypes(owner, options, sqlExecutionStep, lDivisionText, lPremiumFeatureTypes);
                        lActiveDeveloperFeatureTypes   = GetActiveFeatureTypes(owner, options, sqlExecutionStep, lDivisionText, lDeveloperFeatureTypes);

                        // Reached only after all three queries returned. The break then stops the
                        // loop, so later divisions are never queried.
                        activeDivisionCode = lDivision;

                        break;
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                        // Adds the division to the list of failed divisions with a ', ' separator.
                        // That list is attached to the all-failed exception.
                        exceptionCompaniesBuilder.AppendSeparated(lDivision, ", ");

                        // The error is logged and swallowed so that the next division can be
                        // tried.
                        DraritixTrace.WriteLine(owner, options, $"Ignore error on getting available features for division {lDivisionText}: {e}", logCode: "itgeneor812");

                        activeCustomerCompany++;
                    }

                    // Checked after every failed attempt; the two counts meet only on the last
                    // division when all have failed. With 3 failing divisions the counter goes 1,
                    // 2, 3 and the throw comes on the third. If the second succeeds, break skips
                    // this test.
                    if (activeCustomerCompany == lCompanyIds.Count) {
                        // Exception case.
                        throw new DraritixSqlException(owner, options, "itgeneor815", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic815_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic815_hint"), null, exceptionCompaniesBuilder.ToString(), ErrorConstants.SimplifyAggregateExceptions(owner, options, exceptions));
                    }
                }
            }
            else
            {
                // Reached when GetMainDivisionCodes returned no divisions. No feature query is
                // possible, so the method stops here.
                DraritixTrace.WriteLine(owner, options, $"No active division on main customer. Available features can not be determined.", logCode: "itgeneor813");

                throw new DraritixSqlException(owner, options, "itgeneor814", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic814_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic814_hint"));
            }

            // An empty result is treated like null and raises the license exception. A non-empty
            // array passes even if none of its values is positive.
            if (lActiveAccountantsFeatureTypes == null || !lActiveAccountantsFeatureTypes.Any())
            {
                throw new DraritixLicenseException(owner, options, "itgenlic556", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic556_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic556_hint"), naturalKey: DraritixLicenseManager.GetCurrentLicenseNaturalKey(owner, options));
            }

            // Only positive values count. A result of [0] passes the check above but leaves an
            // empty array here, which makes lHasAccountancyFeatures false later.
            lAvailableAccountantsFeatureTypes = lActiveAccountantsFeatureTypes.Where(w => w > 0).ToArray();

            // Same rule as for accountancy features: null or empty throws, and the positive filter
            // follows.
            if (lActivePremiumFeatureTypes == null || !lActivePremiumFeatureTypes.Any())
            {
                throw new DraritixLicenseException(owner, options, "itgenlic838", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic838_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic838_hint"), naturalKey: DraritixLicenseManager.GetCurrentLicenseNaturalKey(owner, options));
            }

            lAvailablePremiumFeatureTypes = lActivePremiumFeatureTypes.Where(w => w > 0).ToArray();

            // Same rule again for the developer features queried on the same division.
            if (lActiveDeveloperFeatureTypes == null || !lActiveDeveloperFeatureTypes.Any())
            {
                throw new DraritixLicenseException(owner, options, "itgenlic853", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic853_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic853_hint"), naturalKey: DraritixLicenseManager.GetCurrentLicenseNaturalKey(owner, options));
            }

            lAvailableDeveloperFeatureTypes = lActiveDeveloperFeatureTypes.Where(w => w > 0).ToArray();

            // Two or more division customers mean divisions of other customers are attached, which
            // counts as accountancy use.
            var lUsedByAccountants = divisionCount > 1;

            // Only the first initial partition is used for the cooperation lookup. A null or empty
            // one throws before GetCustomerCooperations is called.
            var userInitialPartition = GetConnection().UserInitialPartitions.FirstOrDefault();

            if (string.IsNullOrEmpty(userInitialPartition))
            {
                throw new DraritixSqlException(owner, options, "itgeneor324", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor324_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor324_hint"));
            }

            // Assigned to the outer local so that the outer catch can report the cooperations if a
            // later step fails.
            customerCooperations = GetCustomerCooperations(owner, options, sqlExecutionStep, userInitialPartition);

            // More than five cooperations counts as accountancy use: 6 gives true, 5 gives false.
            var lUsedByAccountantCooperation = customerCooperations.Count > 5;

            if (activeDivisionCode == null)
            {
                if (divisionCount == 0)
                {
                    throw new DraritixSqlException(owner, options, "itgeneor299", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor299_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor299_hint"));
                }

                if (divisionCount == 1)
                {
                    throw new DraritixSqlException(owner, options, "itgeneor300", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor300_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor300_hint"));
                }

                if (lUsedByAccountants)
                {
                    throw new DraritixSqlException(owner, options, "itgeneor301", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor301_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor301_hint"));
                }
            }

            // True when at least one positive accountancy feature came back for the chosen
            // division.
            var lHasAccountancyFeatures = lAvailableAccountantsFeatureTypes.Any();

            // Assigned in every branch of the chain below, so the compiler accepts its later
            // reads.
            bool lIsEolAccountancySubscription;

            // The tests run in a fixed order: attached customers, then accountancy features, then
            // cooperations. The first true one decides. All three set true and differ only in the
            // trace they write; the result is false only when all three are false.
            if (lUsedByAccountants)
            {
                DraritixTrace.WriteLine(owner, options, $"The Exact Online subscription is for accountancy use since there are {divisionCount:N0} customers attached.", logCode: "itgeneor497", logonCode: UserInformation.LogOnCode, quantity: divisionCount);

                lIsEolAccountancySubscription = true;
            }
            else if (lHasAccountancyFeatures)
            {
                DraritixTrace.WriteLine(owner, options, $"The Exact Online subscription is for accountancy use since it has {lAvailableAccountantsFeatureTypes.Length:N0} accountancy properties set.", logCode: "itgeneor498", logonCode: UserInformation.LogOnCode);

                lIsEolAccountancySubscription = true;
            }
            else if (lUsedByAccountantCooperation)
            {
                DraritixTrace.WriteLine(owner, options, $"The Exact Online subscription is for accountancy use since it has {customerCooperations.Count:N0} customer cooperations.", logCode: "itgeneor499", logonCode: UserInformation.LogOnCode);

                lIsEolAccountancySubscription = true;
            }
            else
            {
                DraritixTrace.WriteLine(owner, options, "The Exact Online subscription is NOT for accountancy use.", logCode: "itgeneor500", logonCode: UserInformation.LogOnCode);

                lIsEolAccountancySubscription = false;
            }

            // The flags are stored before the license checks, so they are already set when one of
            // those checks throws.
            SetIsExactOnlineAccountancySubscription(owner, options, lIsEolAccountancySubscription);

            // Any positive premium feature on the chosen division marks the subscription as
            // premium. The developer flag is derived the same way below.
            var lIsEolPremiumSubscription = lAvailablePremiumFeatureTypes.Any();

            SetIsExactOnlinePremiumSubscription(owner, options, lIsEolPremiumSubscription);

            var lIsEolAppDeveloperSubscription = lAvailableDeveloperFeatureTypes.Any();

            SetIsExactOnlineAppDeveloperSubscription(owner, options, lIsEolAppDeveloperSubscription);

            // Each flag is passed again as the last positional argument of the trace call, after
            // the log code and logon code.
            DraritixTrace.WriteLine(owner, options, $"Is Exact Online Accountancy Subscription: {lIsEolAccountancySubscription}.", "itgeneor366", null, UserInformation.LogOnCode, null, null, null, null, null, null, null, null, null, lIsEolAccountancySubscription);
            DraritixTrace.WriteLine(owner, options, $"- Exact Online subscription has accountancy-only features: {lHasAccountancyFeatures}.", "itgeneor367", null, UserInformation.LogOnCode, null, null, null, null, null, null, null, null, null, lHasAccountancyFeatures);
            DraritixTrace.WriteLine(owner, options, $"- Exact Online subscription has associated divisions from other customers: {lUsedByAccountants}.", "itgeneor368", null, UserInformation.LogOnCode, null, null, null, null, null, null, null, null, null, lUsedByAccountants);
            DraritixTrace.WriteLine(owner, options, $"- Exact Online subscription has customer cooperations: {lUsedByAccountantCooperation}.", "itgeneor369", null, UserInformation.LogOnCode, null, null, null, null, null, null, null, null, null, lUsedByAccountantCooperation);

            // The entrepreneur flag is only read and traced here. The entrepreneur license check
            // below uses the negated accountancy flag instead.
            var entrepreneurSubscription = GetIsExactOnlineEntrepreneurSubscription(owner, options);

            DraritixTrace.WriteLine(owner, options, $"Is Exact Online Entrepreneur Subscription: {entrepreneurSubscription}.", "itgeneor370", null, UserInformation.LogOnCode, null, null, null, null, null, null, null, null, null, entrepreneurSubscription);
            DraritixTrace.WriteLine(owner, options, $"Is Exact Online Premium Subscription: {lIsEolPremiumSubscription}.", "itgeneor690", null, UserInformation.LogOnCode, null, null, null, null, null, null, null, null, null, lIsEolPremiumSubscription);
            DraritixTrace.WriteLine(owner, options, $"Is Exact Online App Developer Subscription: {lIsEolAppDeveloperSubscription}.", "itgeneor700", null, UserInformation.LogOnCode, null, null, null, null, null, null, null, null, null, lIsEolAppDeveloperSubscription);

            // Wraps only the license checks, so that their exceptions get the detection flags
            // attached before reaching the outer catch, which adds the rest.
            try
            {
                // When the license lacks accountant permission, an accountancy subscription is
                // refused. The code is itgenlic528 if the license at least allows entrepreneur
                // use, otherwise itgenlic238.
                if (!SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionAccountant)
                {
                    if (lIsEolAccountancySubscription)
                    {
                        if (SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionEntrepreneur)
                        {
                            // The message is formatted with the owner code first and the name
                            // second. The entrepreneur exception further down passes name first,
                            // then code, then contract code.
                            throw new DraritixLicenseException(owner, options, "itgenlic528", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic528_user_message_par2"), SubscriptionCustomerCode, SubscriptionCustomerName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic528_hint"), naturalKey: DraritixLicenseManager.GetCurrentLicenseNaturalKey(owner, options));
                        }

                        throw new DraritixLicenseException(owner, options, "itgenlic238", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic238_user_message_par2"), SubscriptionCustomerCode, SubscriptionCustomerName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic238_hint"), naturalKey: DraritixLicenseManager.GetCurrentLicenseNaturalKey(owner, options));
                    }

                    // Reached only for a non-accountancy subscription, since the accountancy case
                    // always threw above.
                    DraritixTrace.WriteLine(owner, options, "License does not allow accountancy use, but no problem: the Exact Online subscription is for non-accountants.", logCode: "itgeneor501", logonCode: UserInformation.LogOnCode);
                }
                else if (SoftLicenseValidation.AllowUserTypeAccountantReadWriteAccessAssociatedIndependentCompany)
                {
                    DraritixTrace.WriteLine(owner, options, $"License covers accountancy use including read/write to independent companies, so no need to check whether it is an accountant.", logCode: "itgeneor502", logonCode: UserInformation.LogOnCode);
                }
                else if (SoftLicenseValidation.AllowUserTypeAccountantReadAccessAssociatedIndependentCompany)
                {
                    DraritixTrace.WriteLine(owner, options, $"License covers accountancy use include read-access to independent companies, so no need to check whether it is an accountant.", logCode: "itgeneor503", logonCode: UserInformation.LogOnCode);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, options, $"License covers accountancy use without read or write access to independent companies, so no need to check whether it is an accountant.", logCode: "itgeneor504", logonCode: UserInformation.LogOnCode);
                }

                // When entrepreneur use is not licensed, the subscription is refused only if it
                // was not classified as accountancy. So the accountancy detection also decides
                // whether this check can fail.
                if (!SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionEntrepreneur)
                {
                    DraritixTrace.WriteLine(owner, options, $"The Draritix agreement does not cover use by entrepreneurs.", logCode: "itgeneor505", logonCode: UserInformation.LogOnCode);

                    if (!lIsEolAccountancySubscription)
                    {
                        DraritixTrace.WriteLine(owner, options, $"The Exact Online subscription is for entrepreneurs and not for accountants.", logCode: "itgeneor506", logonCode: UserInformation.LogOnCode);

                        // The message is filled with the owner name, the owner code and the
                        // license contract code. Because it runs before the accountancy owner
                        // update further down, it shows the owner values as they stood before this
                        // method changed them.
                        throw new DraritixLicenseException(owner, options, "itgenlic529", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic529_user_message_par3"), SubscriptionCustomerName, SubscriptionCustomerCode, DraritixLicenseManager.GetCurrentLicenseContractCode(owner, options, true, false)), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic529_hint"), naturalKey: DraritixLicenseManager.GetCurrentLicenseNaturalKey(owner, options));
                    }

                    DraritixTrace.WriteLine(owner, options, "Draritix license does cover not entrepreneur use, but no problem: the Exact Online subscription is for non-entrepreneurs.", logCode: "itgeneor507", logonCode: UserInformation.LogOnCode);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, options, $"License covers entrepreneur use, so no need to check whether it is an entrepreneur.", logCode: "itgeneor508", logonCode: UserInformation.LogOnCode);
                }

                // When premium use is not licensed, the subscription is refused if any positive
                // premium feature was found on the chosen division.
                if (!SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionPremium)
                {
                    DraritixTrace.WriteLine(owner, options, $"The Draritix agreement does not cover use with Exact Online Premium.", logCode: "itgeneor691", logonCode: UserInformation.LogOnCode);

                    if (lIsEolPremiumSubscription)
                    {
                        DraritixTrace.WriteLine(owner, options, $"The Exact Online subscription is Premium.", logCode: "itgeneor692", logonCode: UserInformation.LogOnCode);

                        throw new DraritixLicenseException(owner, options, "itgenlic839", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic839_user_message_par3"), SubscriptionCustomerName, SubscriptionCustomerCode, DraritixLicenseManager.GetCurrentLicenseContractCode(owner, options, true, false)), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_lic839_hint"), naturalKey: DraritixLicenseManager.GetCurrentLicenseNaturalKey(owner, options));
                    }

                    DraritixTrace.WriteLine(owner, options, "Draritix license does cover not Premium use, but no problem: the Exact Online subscription is non-Premium.", logCode: "itgeneor693", logonCode: UserInformation.LogOnCode);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, options, $"License covers Premium use, so no need to check whether it is a Premium subscription.", logCode: "itgeneor694", logonCode: UserInformation.LogOnCode);
                }
            }
            catch (Exception e)
            {
                // Records the detection flags on whichever exception left the checks. Then throw;
                // passes the same exception object on to the outer catch.
                e.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-subscription"        , lHasAccountancyFeatures                        );
                e.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-cooperations"        , lUsedByAccountantCooperation                   );
                e.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-customers"           , lUsedByAccountants                             );
                e.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-subscription-merged" , lIsEolAccountancySubscription                   );
                e.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-premium-subscription"            , lIsEolPremiumSubscription                      );

                throw;
            }

            // For an accountancy subscription the owner is replaced by the accountant customer
            // found through the divisions. Otherwise the owner values set before this method stay
            // as they are.
            if (lIsEolAccountancySubscription)
            {
                Guid? companyCustomer = null;

                DraritixTrace.WriteLine(owner, options, $"Add customer name for accountancy subscription.", logCode: "itgeneor672");

                // Keeps only the latest failure. Earlier failures survive only as 'error <code>'
                // entries in sbDataCollection.
                Exception lastException = null;
                var sbDataCollection    = new StringBuilder(1024);

                // Divisions are tried in list order, and the first one that yields a customer ID
                // wins. A division without an ID, or one that throws, lets the loop go on to the
                // next.
                foreach (var division in systemDivisions)
                {
                    var lDivisionCustomerText = division.Code.ToString();

                    try
                    {
                        // totalActivePaginate goes in by ref, so its value after one division is
                        // what the next division's call starts from.
                        var lCustomerId = GetMainDivisionCustomerId(owner, options, sqlExecutionStep, lDivisionCustomerText, ref totalActivePaginate);

                        if (lCustomerId.HasValue)
                        {
                            companyCustomer = lCustomerId;

                            DraritixTrace.WriteLine(owner, options, $"The division '{lDivisionCustomerText}' uses the accountant with ID '{companyCustomer}'.", logCode: "itgeneor509"
                                , logonCode: UserInformation.LogOnCode, parameter1:lDivisionCustomerText);

                            // sbDataCollection gets one entry per visited division; two divisions
                            // 12 and 13 would give '12: no accountant, 13: has accountant ID'. It
                            // is only read if no customer is found.
                            sbDataCollection.AppendSeparated($"{lDivisionCustomerText}: has accountant ID", ", ");

                            break;
                        }
                        
                        sbDataCollection.AppendSeparated($"{lDivisionCustomerText}: no accountant", ", ");
                    }
                    catch (Exception e)
                    {
                        // The error is remembered and the loop continues, so one failing division
                        // does not stop the search.
                        lastException = e;
                        
                        var lMessageCode = e.GetMessageCode(owner, options, "itgeneor619");
                        
                        DraritixTrace.WriteLine(owner, options, $"The accountant of division '{lDivisionCustomerText}' can not be determined due to message with code {lMessageCode}."
                                                , "itgeneor608"
                                                , null
                                                , UserInformation.LogOnCode
                                                , null, null, null, null, null, null
                                                , lDivisionCustomerText
                                                , null, null
                                                , lMessageCode);
                        
                        // The message code from the exception is stored in the analysis, so the
                        // outcome of each division stays visible after the loop.
                        sbDataCollection.AppendSeparated($"{lDivisionCustomerText}: error {lMessageCode}", ", ");
                    }
                }

                // No division yielded a customer ID. If none threw either, a new system exception
                // carrying the analysis and flags is raised; otherwise the last division error is
                // rethrown with the analysis added.
                if (companyCustomer == null)
                {
                    // Before being attached, the per-division analysis is passed through
                    // CutOutWithEllipsis with a limit of 2048.
                    var sbDataCollectionText = sbDataCollection.ToString().CutOutWithEllipsis(2048);

                    if (lastException == null)
                    {
                        var lSubscriptionException
                            = new DraritixSystemException(owner, options, "itgeneor626", "The subscription is an accountancy subscription, but no division was found to retreive accountant information from.");

                        lSubscriptionException.Data.AddOrKeepUntyped(owner, options, "draritix-accountancy-analysis", sbDataCollectionText);
                        lSubscriptionException.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-subscription"        , lHasAccountancyFeatures                        );
                        lSubscriptionException.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-cooperations"        , lUsedByAccountantCooperation                   );
                        lSubscriptionException.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-customers"           , lUsedByAccountants                             );
                        lSubscriptionException.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-accountancy-subscription-merged" , lIsEolAccountancySubscription                   );
                        lSubscriptionException.Data.AddOrKeepUntyped(owner, options, "draritix-is-eol-premium-subscription"            , lIsEolPremiumSubscription                      );

                        throw lSubscriptionException;
                    }

                    lastException.Data.AddOrKeepUntyped(owner, options, "draritix-accountancy-analysis", sbDataCollectionText);
                    throw lastException;
                }

                // companyCustomer is non-null here, because the branch above throws otherwise.
                SubscriptionCustomerId      = companyCustomer.Value;
                UserInformation.CompanyId   = $"{companyCustomer}";

                // The owner code and name and every company field are cleared. Afterwards they
                // hold only what the matching system divisions supply, and anything not supplied
                // stays null.
                SubscriptionCustomerCode    = null;
                SubscriptionCustomerName    = null;
                UserInformation.CompanyCity = null;
                UserInformation.CompanyCoCNumber = null;
                UserInformation.CompanyEmailAddress = null;
                UserInformation.CompanyName = null;
                UserInformation.CompanyPhone = null;
                UserInformation.CompanyRsinNumber = null;
                UserInformation.CompanySiretNumber = null;
                UserInformation.CompanyVatNumber = null;
                UserInformation.CompanyWebSite = null;
                UserInformation.CompanyCountry = null;
                UserInformation.CompanyPostalCode = null;
                UserInformation.CompanyState = null;
                UserInformation.CompanyBic = null;
                UserInformation.CompanyIban = null;

                // Picks the first division that has no customer name or belongs to the found
                // customer. A nameless division can be chosen even when its Customer differs,
                // which is why the ID is compared and adapted below.
                var mainDivision = systemDivisions.Where(w => w.CustomerName == null || w.Customer == companyCustomer).FirstOrDefault();

                if (mainDivision != null)
                {
                    // Example: companyCustomer is A, but the chosen division is nameless and has
                    // Customer B. Then the owner ID and UserInformation.CompanyId switch to B.
                    if (SubscriptionCustomerId != mainDivision.Customer)
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner ID from '{SubscriptionCustomerId}' to '{mainDivision.Customer}' (accountants only).", logCode: "itgeneor510", logonCode: UserInformation.LogOnCode);

                        SubscriptionCustomerId = mainDivision.Customer;
                        UserInformation.CompanyId = $"{SubscriptionCustomerId}";
                    }

                    // Code and name were just cleared, so any non-null value on the chosen
                    // division is copied. If the chosen division's CustomerName is null, the name
                    // stays null and the name validation further down throws.
                    if (SubscriptionCustomerCode != mainDivision.CustomerCode)
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner code from '{SubscriptionCustomerCode}' to '{mainDivision.CustomerCode}' (accountants only).", logCode: "itgeneor511", logonCode: UserInformation.LogOnCode);

                        SubscriptionCustomerCode = mainDivision.CustomerCode;
                    }

                    if (SubscriptionCustomerName != mainDivision.CustomerName)
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner name from '{SubscriptionCustomerName}' to '{mainDivision.CustomerName}' (accountants only).", logCode: "itgeneor512", logonCode: UserInformation.LogOnCode);

                        SubscriptionCustomerName = mainDivision.CustomerName;
                        // CompanyName follows the owner name only when the name changes. Otherwise
                        // it keeps the null it was cleared to.
                        UserInformation.CompanyName = SubscriptionCustomerName;
                    }
                }

                // Contact details come from the first division of companyCustomer that has a
                // non-null Phone. It is matched on companyCustomer, not on the
                // SubscriptionCustomerId that may have been adapted above.
                var lCompanyDetails = systemDivisions.Where(w => w.Phone != null && w.Customer == companyCustomer).FirstOrDefault();

                if (lCompanyDetails != null)
                {
                    // Each detail is copied only when non-empty, so a missing value leaves the
                    // cleared field null. Phone may be an empty string here, in which case the
                    // phone is not copied but the other details still are.
                    if (!string.IsNullOrEmpty(lCompanyDetails.Phone))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner phone from '{UserInformation.CompanyPhone}' to '{lCompanyDetails.Phone}' (accountants only).", logCode: "itgeneor513", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyPhone = lCompanyDetails.Phone;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.Website))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner website from '{UserInformation.CompanyWebSite}' to '{lCompanyDetails.Website}' (accountants only).", logCode: "itgeneor514", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyWebSite = lCompanyDetails.Website;
                    }

                    // SIRET, RSIN, CoC and VAT numbers follow the same rule: only non-empty values
                    // from this division replace the cleared fields.
                    if (!string.IsNullOrEmpty(lCompanyDetails.SiretNumber))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner SIRET number from '{UserInformation.CompanySiretNumber}' to '{lCompanyDetails.SiretNumber}' (accountants only).", logCode: "itgeneor515", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanySiretNumber = lCompanyDetails.SiretNumber;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.RsinNumber))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner RSIN number from '{UserInformation.CompanyRsinNumber}' to '{lCompanyDetails.RsinNumber}' (accountants only).", logCode: "itgeneor686", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyRsinNumber = lCompanyDetails.RsinNumber;
                    }

                    // The city, email address, postcode, state and country of the division
                    // customer are copied under the same non-empty rule.
                    if (!string.IsNullOrEmpty(lCompanyDetails.CustomerCity))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner city from '{UserInformation.CompanyCity}' to '{lCompanyDetails.CustomerCity}' (accountants only).", logCode: "itgeneor556", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyCity = lCompanyDetails.CustomerCity;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.CustomerEmail))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner email address from '{UserInformation.CompanyEmailAddress}' to '{lCompanyDetails.CustomerEmail}' (accountants only).", logCode: "itgeneor557", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyEmailAddress = lCompanyDetails.CustomerEmail;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.ChamberOfCommerceNumber))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner CoC number from '{UserInformation.CompanyCoCNumber}' to '{lCompanyDetails.ChamberOfCommerceNumber}' (accountants only).", logCode: "itgeneor558", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyCoCNumber = lCompanyDetails.ChamberOfCommerceNumber;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.VATNumber))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner VAT number from '{UserInformation.CompanyVatNumber}' to '{lCompanyDetails.VATNumber}' (accountants only).", logCode: "itgeneor516", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyVatNumber = lCompanyDetails.VATNumber;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.Postcode))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner postcode from '{UserInformation.CompanyPostalCode}' to '{lCompanyDetails.Postcode}' (accountants only).", logCode: "itgeneor793", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyPostalCode = lCompanyDetails.Postcode;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.State))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner state from '{UserInformation.CompanyState}' to '{lCompanyDetails.State}' (accountants only).", logCode: "itgeneor792", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyState = lCompanyDetails.State;
                    }

                    if (!string.IsNullOrEmpty(lCompanyDetails.Country))
                    {
                        DraritixTrace.WriteLine(owner, options, $"Adapt Exact Online subscription owner country from '{UserInformation.CompanyCountry}' to '{lCompanyDetails.Country}' (accountants only).", logCode: "itgeneor791", logonCode: UserInformation.LogOnCode);

                        UserInformation.CompanyCountry = lCompanyDetails.Country;
                    }
                }
            }
            else
            {
                // On the non-accountancy path, the owner and company values keep whatever was set
                // before this method.
                DraritixTrace.WriteLine(owner, options, "Customer name is already correct since not an accountancy subscription.", logCode: "itgeneor673");
            }

            // Traces the final owner values, whichever path set them, before they are validated
            // below.
            DraritixTrace.WriteLine(owner, options
                                    , $"Subscription owner ID '{SubscriptionCustomerId}', code '{SubscriptionCustomerCode}': {SubscriptionCustomerName}."
                                    , "itgeneor517"
                                    , null
                                    , UserInformation.LogOnCode
                                    , null, null, null, null, null, null, null, null, null
                                    , SubscriptionCustomerCode
                                    , SubscriptionCustomerName
                                    );

            DraritixTrace.WriteLine(owner, options
                                    , $"Subscription owner phone '{UserInformation.CompanyPhone}', website '{UserInformation.CompanyWebSite}', SIRET '{UserInformation.CompanySiretNumber}', RSIN number '{UserInformation.CompanyRsinNumber}', VAT number '{UserInformation.CompanyVatNumber}', CoC number '{UserInformation.CompanyCoCNumber}', city '{UserInformation.CompanyCity}', email '{UserInformation.CompanyEmailAddress}'."
                                    , "itgeneor518"
                                    , null
                                    , UserInformation.LogOnCode
                                    , null, null, null, null, null, null, null, null, null
                                    , UserInformation.CompanyPhone
                                    , UserInformation.CompanyWebSite
                                    , UserInformation.CompanyVatNumber
                                    , UserInformation.CompanyCoCNumber
                                    , UserInformation.CompanyCity
                                    , SubscriptionCustomerName
                                    , SubscriptionCustomerCode
                                    );

            // Uses the local systemDivisions returned by GetSystemDivisions. The last trace of the
            // method reads the field this.systemDivisions, which is a separate variable.
            DraritixTrace.WriteLine(owner, options, $"Total number of system divisions: {systemDivisions.Count:N0}", logCode: "itgeneor519", logonCode: UserInformation.LogOnCode);

            // The validations run in this order: code equal to "1", empty code, unset ID, empty
            // name. The first one that fails decides the error, so a code of "1" is rejected
            // before the emptiness test is reached.
            if (SubscriptionCustomerCode == "1")
            {
                throw new ValidationException(owner, options, "itgeneor213", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor213_user_message_par1"), SubscriptionCustomerCode), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor213_hint"));
            }

            if (string.IsNullOrEmpty(SubscriptionCustomerCode))
            {
                throw new ValidationException(owner, options, "itgeneor338", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor338_user_message"));
            }

            // An ID still equal to default(Guid) is rejected, and this test also applies on the
            // non-accountancy path.
            if (SubscriptionCustomerId == default(Guid))
            {
                throw new ValidationException(owner, options, "itgeneor340", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor340_user_message"));
            }

            if (string.IsNullOrEmpty(SubscriptionCustomerName))
            {
                throw new ValidationException(owner, options, "itgeneor339", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor339_user_message"));
            }

            // Reached only when every check has passed, so the selected partition codes change
            // only when the method succeeds.
            SelectedPartitionCodes = GetConnection().UserInitialPartitions;

            // Reads the field, not the local list. The null-conditional makes the count null
            // instead of throwing when the field is null.
            DraritixTrace.WriteLine(owner, options, $"Found a total of {this.systemDivisions?.Count:N0} system divisions.", logCode: "itgeneor520", logonCode: UserInformation.LogOnCode, quantity: this.systemDivisions?.Count);
        }
        catch (Exception e)
        {
            // Every exception of the method passes through here, including those already enriched
            // by the inner catch or the division loop. The values below are added, and the
            // original exception is rethrown.
            e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-feature-try-count", tryCount);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-main-customer-active-division", activeDivisionCode);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-subscription-customer-code", SubscriptionCustomerCode);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-subscription-customer-name", SubscriptionCustomerName);
            // StringifyFormat.JoinNull turns each Available array into a comma-separated text for
            // the Data entry. These arrays stay null if the failure came before their filter step.
            e.Data.AddOrKeepUntyped(owner, options, "draritix-accountancy-features", StringifyFormat.JoinNull(", ", lAvailableAccountantsFeatureTypes));
            e.Data.AddOrKeepUntyped(owner, options, "draritix-premium-features", StringifyFormat.JoinNull(", ", lAvailablePremiumFeatureTypes));
            e.Data.AddOrKeepUntyped(owner, options, "draritix-app-developer-features", StringifyFormat.JoinNull(", ", lAvailableDeveloperFeatureTypes));

            // A collection is listed in full only when it holds ten items or fewer, which keeps
            // the Data entries short. Its count is recorded whenever it is non-null.
            if (divisionCustomers != null)
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-customer-count", divisionCustomers.Count);

                if (divisionCustomers.Count <= 10)
                {
                    // Lists the Name of each customer taken from the dictionary values of
                    // divisionCustomers.
                    e.Data.AddOrKeepUntyped(owner, options, "draritix-customer-list", StringifyFormat.JoinNull(", ", divisionCustomers.Select(s => s.Value.Name)));
                }
            }

            if (this.systemDivisions != null)
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-division-count", this.systemDivisions.Count);

                if (this.systemDivisions.Count <= 10)
                {
                    // Each division appears as 'name-code-description'.
                    e.Data.AddOrKeepUntyped(owner, options, "draritix-division-list", StringifyFormat.JoinNull(", ", this.systemDivisions.Select(s => $"{s.CustomerName}-{s.Code}-{s.Description}")));
                }
            }

            if (customerCooperations != null)
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-customer-cooperations-count", customerCooperations.Count);

                if (customerCooperations.Count <= 10)
                {
                    // Each cooperation appears as 'name-code'.
                    e.Data.AddOrKeepUntyped(owner, options, "draritix-customer-cooperations-list", StringifyFormat.JoinNull(", ", customerCooperations.Select(s => $"{s.CustomerName}-{s.CustomerCode}")));
                }
            }

            if (lCompanyIds != null)
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-main-divisions-count", lCompanyIds.Count);

                if (lCompanyIds.Count <= 10)
                {
                    // Lists the main division codes that the feature loop tried or would have
                    // tried.
                    e.Data.AddOrKeepUntyped(owner, options, "draritix-main-divisions-list", StringifyFormat.JoinNull(", ", lCompanyIds));
                }
            }

            // The accountancy entries report the unfiltered Active array, while the premium
            // entries below report the filtered Available array. The text 'is null' marks a step
            // that was not reached.
            if (lActiveAccountantsFeatureTypes == null)
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-accountancy-feature-count", "is null");
            }
            else
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-accountancy-feature-count", lActiveAccountantsFeatureTypes.Length);
                e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-accountancy-features", StringifyFormat.JoinNull(", ", lActiveAccountantsFeatureTypes));
            }

            if (lAvailablePremiumFeatureTypes == null)
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-premium-feature-count", "is null");
            }
            else
            {
                e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-premium-feature-count", lAvailablePremiumFeatureTypes.Length);
                e.Data.AddOrKeepUntyped(owner, options, "draritix-eol-premium-features", StringifyFormat.JoinNull(", ", lAvailablePremiumFeatureTypes));
            }

            // The license state is recorded no matter where the failure happened, so every error
            // carries its license context.
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-key-id", DraritixLicenseManager.GetCurrentLicenseContractIdText(owner, options));
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-file-origin", SoftLicenseValidation.LastLicenseKeyFileOrigin);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-mode-trial", SoftLicenseValidation.IsTrial);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-mode-consultant", SoftLicenseValidation.AllowUserTypeConsultant);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-mode-freemium", SoftLicenseValidation.IsFreemium);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-mode-open-data", SoftLicenseValidation.IsPublicData);
            // The null-conditional is needed here because the failure may be the company-ID check,
            // which also fires when UserInformation itself is null.
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-owner-id", UserInformation?.CompanyId);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-owner-name", UserInformation?.CompanyName);
            e.Data.AddOrKeepUntyped(owner, options, "draritix-license-owner-logoncode", UserInformation?.LogOnCode);

            // throw; rethrows the original exception, including everything attached above and in
            // the inner catches.
            throw;
        }
    }
}
