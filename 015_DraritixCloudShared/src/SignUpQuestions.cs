/*
 * Builds the option lists for a sign-up form and checks and normalises the phone number entered on
 * it. The platform and tool lists are rebuilt with translated text on every call, and the two
 * membership checks compare a submitted value against those freshly built lists. The country-code
 * list is built once and cached under a lock, then reordered per call so the caller's detected
 * country comes first. Phone validation parses the number, requires it to be valid, checks its
 * line type against the allow flags, and returns it in E.164 form. Every failure leaves as a
 * ValidationException, and the _critical set decides which of them pass through unchanged.
 */
using Draritix.Basics;
using Microsoft.AspNetCore.Mvc.Rendering;
using PhoneNumbers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Content for sign up.
/// </summary>
public static class SignUpQuestions
{
    /// <summary>
    /// Caching to make translations static.
    /// </summary>
    private static SelectListItem[] _phoneNumberCountryCodesSelectListItems = null;

    /// <summary>
    /// Caching to make translations static.
    /// </summary>
    private static readonly object _phoneNumberCountryCodesSelectListItemsLockRoot = new();

    /// <summary>
    /// Get allowed connector for data exchange platforms.
    /// </summary>
    /// <param name="owner">Connection owner, i.e. usually the connection itself.</param>
    /// <param name="executionOptions">Execution options.</param>
    public static SelectListItem[] GetDataPlatformsSelectListItems(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // A new array is built on every call, so its display text follows the language in owner
        // and executionOptions while each Value stays a fixed code; the "other" entry is kept
        // last.
        return
        [
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_exact_online(owner, executionOptions), "ExactOnlineAll"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_active_campaign(owner, executionOptions), "ActiveCampaign"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_afas_online(owner, executionOptions), "AfasOnline"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_atlassian_confluence(owner, executionOptions), "Confluence"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_autotask(owner, executionOptions), "Autotask"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_bouw7(owner, executionOptions), "Bouw7"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_brevo(owner, executionOptions), "Sendinblue"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_cbs_nl(owner, executionOptions), "CbsNl"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_chargebee(owner, executionOptions), "Chargebee"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_cytemex(owner, executionOptions), "CyteMex"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_crisp(owner, executionOptions), "Crisp"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_document_cloud(owner, executionOptions), "DocumentCloud"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_easyflex(owner, executionOptions), "Easyflex"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_ecb_exchange_rates(owner, executionOptions), "EcbExchangeRates"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_fortnox(owner, executionOptions), "Fortnox"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_freshdesk(owner, executionOptions), "Freshdesk"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_freshservice(owner, executionOptions), "Freshservice"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_git_hub(owner, executionOptions), "GitHub"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_git_lab(owner, executionOptions), "GitLab"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_gripp_crm(owner, executionOptions), "GrippCrm"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_hub_spot(owner, executionOptions), "HubSpot"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_ionbiz(owner, executionOptions), "IonBiz"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_jira_cloud(owner, executionOptions), "JIRA"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_jira_service_desk(owner, executionOptions), "JiraServiceDesk"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_knack(owner, executionOptions), "Knack"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_loketnl(owner, executionOptions), "LoketNlRest"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_minox(owner, executionOptions), "Minox"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_nmbrs_nl(owner, executionOptions), "NmbrsNl"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_odoo(owner, executionOptions), "Odoo"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_open_exchange_rates(owner, executionOptions), "OpenExchangeRates"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_postgresql(owner, executionOptions), "PostgreSql"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_simplicate(owner, executionOptions), "Simplicate"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_snelstart(owner, executionOptions), "SnelStart"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_sql_server(owner, executionOptions), "SqlServer"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_teamleader_focus(owner, executionOptions), "Teamleader"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_teamleader_orbit(owner, executionOptions), "Orbit"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_tweede_kamer_nl(owner, executionOptions), "TweedeKamerNl"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_visma_net(owner, executionOptions), "VismaNet"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_visma_severa(owner, executionOptions), "VismaSevera"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_youtrack(owner, executionOptions), "YouTrack"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_other(owner, executionOptions), "other")
        ];
    }

    /// <summary>
    /// Get allowed data tools.
    /// </summary>
    /// <param name="owner">Connection owner, i.e. usually the connection itself.</param>
    /// <param name="executionOptions">Execution options.</param>
    public static SelectListItem[] GetDataToolsSelectListItems(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Built the same way as the platform list: a fresh array per call, translated text, fixed
        // short codes as values, and "other" last.
        return
        [
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_powerbi(owner, executionOptions), "PBI"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_azure_data_factory(owner, executionOptions), "ADF"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_claude(owner, executionOptions), "CL"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_exchange_between_platforms(owner, executionOptions), "exchange"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_grafana(owner, executionOptions), "grafana"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_google_looker(owner, executionOptions), "looker"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_libre_office(owner, executionOptions), "libreoffice"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_metabase(owner, executionOptions), "metabase"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_micro_strategy(owner, executionOptions), "microstrategy"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_power_query(owner, executionOptions), "PQ"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_powerautomate(owner, executionOptions), "PA"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_powershell(owner, executionOptions), "PS"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_python(owner, executionOptions), "python"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_qlik_cloud(owner, executionOptions), "QC"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_sumatra(owner, executionOptions), "sumatra"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_superset(owner, executionOptions), "superset"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_tableau(owner, executionOptions), "TB"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_visualstudio(owner, executionOptions), "VS"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_replicate_to_sql_server(owner, executionOptions), "replicatemss"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_replicate_to_postgre_sql(owner, executionOptions), "replicatepg"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_replicate_to_db(owner, executionOptions), "replicate"),
            new SelectListItem(DefaultCloudTranslations.fenladex_cloud_other(owner, executionOptions), "other")
        ];
    }

    /// <summary>
    /// Checks if the specified platform is one of the options.
    /// </summary>
    public static bool IsDataPlatformOffered(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? value)
    {
        // A null or empty value returns false before any list is built; otherwise the full list is
        // rebuilt, translations included, just to compare Values ignoring case, so "OTHER" matches
        // "other".
        return !string.IsNullOrEmpty(value) && GetDataPlatformsSelectListItems(owner, executionOptions).Any(a => string.Equals(a.Value, value, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Checks if the specified tool is one of the options.
    /// </summary>
    public static bool IsDataToolOffered(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? value)
    {
        // Same rule as IsDataPlatformOffered, applied to the data tools list.
        return !string.IsNullOrEmpty(value) && GetDataToolsSelectListItems(owner, executionOptions).Any(a => string.Equals(a.Value, value, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Possible phone number country codes to render on screen.
    /// </summary>
    public static SelectListItem[] GetPhoneNumberCountryCodesSelectListItems(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? ipAddressCountryCode)
    {
        // The first check without the lock skips locking once the cache is filled; the ??= inside
        // the lock makes sure only the first thread to get there builds and assigns the array.
        if (_phoneNumberCountryCodesSelectListItems == null)
        {
            // The lock object is a dedicated static, so only callers of this method contend for
            // it.
            lock (_phoneNumberCountryCodesSelectListItemsLockRoot)
            {
                // Countries with an Order value come first in ascending Order, those with a null
                // Order are mapped to int.MaxValue so they sort after them, and ties are broken by
                // Name; a country with calling code 31 is shown as "Name (+31)" with its ISO code
                // as Value. The text is built from CountryInfo and not from translations, so the
                // cached array is shared by all later callers whatever owner and executionOptions
                // they pass.
                _phoneNumberCountryCodesSelectListItems ??= CountryInfo.ServiceAreaCountries.OrderBy(a => a.Order ?? int.MaxValue).ThenBy(a => a.Name).Select(a => new SelectListItem($"{a.Name} (+{a.CountryCallingCode})", a.IsoCode)).ToArray();
            }
        }

        // The cached array is read once into a local and used for the rest of the call.
        var all = _phoneNumberCountryCodesSelectListItems;

        // With no detected country, the cached array itself is returned, not a copy, so every such
        // caller gets the same instance.
        if (string.IsNullOrEmpty(ipAddressCountryCode))
        {
            return all;
        }

        // A new array is returned with the matching country first and all others after it in
        // cached order; the match ignores case, so "nl" finds "NL", and an unknown code simply
        // yields a reordered copy of the full list with nothing moved.
        return
        [
            ..all.Where(a => string.Equals(a.Value, ipAddressCountryCode, StringComparison.OrdinalIgnoreCase)),
            ..all.Where(a => !string.Equals(a.Value, ipAddressCountryCode, StringComparison.OrdinalIgnoreCase))
        ];
    }

    /// <summary>
    /// Confirms the specified phone number is correct; it throws an Exception otherwise.
    /// </summary>
    /// <param name="owner">Connection owner, i.e. usually the connection itself.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="phoneNumber">Phone number at hand, likely in an unusual format.</param>
    /// <param name="phoneNumberCountryCode">2-character international country code, either upper-case or lower-case.</param>
    /// <param name="allowFixedLine">Allow line to be a fixed office line.</param>
    /// <param name="allowMobileLine">Allow line to be a mobile line.</param>
    /// <param name="allowUnknownType">Allow line of which type is unknown.</param>
    /// <param name="allowPagerType">Allow line to be of type pager.</param>
    /// <param name="allowVoicemailType">Allow line to be of type voicemail.</param>
    /// <param name="allowServiceNumberType">Allow line to be of type service number.</param>
    [return: NotNullIfNotNull(nameof(phoneNumber))]
    public static string? ValidateAndCompletePhoneNumber(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? phoneNumber,
        string? phoneNumberCountryCode,
        bool allowFixedLine,
        bool allowMobileLine,
        bool allowUnknownType = false,
        bool allowPagerType = false,
        bool allowVoicemailType = false,
        bool allowServiceNumberType = false)
    {
        // A null or empty number is not validated at all and yields null, so callers can pass an
        // optional field straight through.
        if (string.IsNullOrEmpty(phoneNumber))
        {
            return null;
        }

        // A local copy is used so a default region can be substituted below without losing the
        // caller's value, which the catch block still records.
        var countryCode = phoneNumberCountryCode;

        // The "00" international prefix is turned into "+" only when no country is given, e.g.
        // "0031201234567" becomes "+31201234567"; when a country is given the number is left as
        // typed for the parser to read in that region.
        if (phoneNumber.StartsWith("00") && string.IsNullOrEmpty(countryCode))
        {
            phoneNumber = $"+{phoneNumber[2..]}";
        }

        // PhoneNumberUtil.GetInstance returns the library's shared parser and metadata.
        var phoneNumberUtil = PhoneNumberUtil.GetInstance();

        // Captured before the default region is filled in, so the error chosen below can still
        // tell whether the caller supplied a country.
        var hasCountryCode = !string.IsNullOrEmpty(countryCode);

        // Prevent strange number parsing.
        if (!hasCountryCode && !phoneNumber.TrimStart().StartsWith('+'))
        {
            // Without a "+" and without a country the parser has no region to read a national
            // number in, so CountryInfo.TheNetherlands is used; "0201234567" is then read as a
            // national number of that region.
            countryCode = CountryInfo.TheNetherlands.IsoCode;
        }

        try
        {
            // Parse throws on input it cannot read at all; that exception reaches the catch below
            // and becomes an itgenacc131 error.
            var parsedPhoneNumber = phoneNumberUtil.Parse(phoneNumber, countryCode);

            // A number can parse yet still be invalid for its region, for example when it has too
            // few digits.
            bool correct = phoneNumberUtil.IsValidNumber(parsedPhoneNumber);

            // When no country was given the message names only the number, because the region in
            // use was the default one.
            if (!correct && !hasCountryCode)
            {
                throw new ValidationException(owner, executionOptions, "itgenacc130", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc130_user_message_par1"), phoneNumber), null, null, phoneNumber);
            }

            // With a caller-supplied country the message includes that country code, and the
            // detail text reads like "NL: 0201234567".
            if (!correct)
            {
                throw new ValidationException(owner, executionOptions, "itgenacc132", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc132_user_message_par2"), phoneNumber, countryCode), null, null, countryCode + ": " + phoneNumber);
            }

            // The type check runs only after the number is known to be valid; it throws when the
            // detected type is not allowed.
            ValidatePhoneNumberType(owner, executionOptions, phoneNumber, phoneNumberUtil.GetNumberType(parsedPhoneNumber), allowFixedLine, allowMobileLine, allowUnknownType, allowPagerType, allowVoicemailType, allowServiceNumberType);

            // E.164 gives the plus sign, country calling code and national digits with no spaces,
            // e.g. "+31201234567".
            return phoneNumberUtil.Format(parsedPhoneNumber, PhoneNumberFormat.E164);
        }
        catch (Exception ex)
        {
            // A ValidationException whose code is in _critical is rethrown as it is. Anything else
            // is wrapped in a new ValidationException with the original as inner exception: it
            // keeps the inner ValidationException's code, uses "itgenacc131" for other exceptions,
            // and falls back to "itgenacc185" when that code is null.
            var toThrow = ex is ValidationException ve && _critical.Contains(ve.MessageCode ?? String.Empty) 
                ? ex
                : new ValidationException(owner, executionOptions, (ex is ValidationException ex2 ? ex2.MessageCode : "itgenacc131") ?? "itgenacc185", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc131_user_message_par1"), phoneNumber), (ex as ValidationException)?.KindRequest, null, phoneNumber, ex, false, null, null, null, null, null, null, null, "itgenacc185");

            // The country code as the caller passed it, not the default region, is stored in the
            // exception's Data on both paths.
            toThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-phone-number-country-code", phoneNumberCountryCode);

            // The same object chosen above is thrown, so critical errors reach the caller with
            // their own code and message.
            throw toThrow;
        }
    }

    /// <summary>
    /// Confirms the specified number type is one of the allowed types; it throws an Exception otherwise.
    /// </summary>
    /// <param name="owner">Connection owner, i.e. usually the connection itself.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="phoneNumber">Phone number at hand, used only for the error messages.</param>
    /// <param name="phoneNumberType">Phone number type at hand.</param>
    /// <param name="allowFixedLine">Allow line to be a fixed office line.</param>
    /// <param name="allowMobileLine">Allow line to be a mobile line.</param>
    /// <param name="allowUnknownType">Allow line of which type is unknown.</param>
    /// <param name="allowPagerType">Allow line to be of type pager.</param>
    /// <param name="allowVoicemailType">Allow line to be of type voicemail.</param>
    /// <param name="allowServiceNumberType">Allow line to be of type service number.</param>
    private static void ValidatePhoneNumberType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? phoneNumber,
        PhoneNumberType phoneNumberType,
        bool allowFixedLine,
        bool allowMobileLine,
        bool allowUnknownType,
        bool allowPagerType,
        bool allowVoicemailType,
        bool allowServiceNumberType)
    {
        try
        {
            String allowedTypesHint;

            // The hint names the allowed types only when the fixed and mobile flags are the only
            // ones in play; with both of those false nothing could pass, so a system error is
            // raised before any type check.
            if (!allowUnknownType && !allowPagerType && !allowVoicemailType && !allowServiceNumberType)
            {
                if (allowFixedLine && allowMobileLine)
                {
                    allowedTypesHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_specify_mob_fixed_type_hint");
                }
                else if (allowFixedLine)
                {
                    allowedTypesHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_specify_fixed_type_hint");
                }
                else if (allowMobileLine)
                {
                    allowedTypesHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_specify_mob_type_hint");
                }
                else
                {
                    // itgenacc133 is not in _critical, so the caller's catch wraps it into a new
                    // ValidationException instead of passing it through.
                    throw new DraritixSystemException(owner, executionOptions, "itgenacc133", "No allowed phone number types specified.");
                }
            }
            else
            {
                // Once any of the extra types is allowed, a single generic hint is used instead of
                // naming combinations.
                allowedTypesHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_type_of_user_phone_type_hint");
            }

            // Not allowed, disregarding type (mobile or fixed) individually.
            if (phoneNumberType == PhoneNumberType.UNKNOWN && !allowUnknownType)
            {
                // UNKNOWN is rejected here whatever the fixed and mobile flags say; the hint is
                // passed as the argument right after the message.
                throw new ValidationException(owner, executionOptions, "itgenacc134", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc134_msg"), allowedTypesHint, null, phoneNumber);
            }

            // Pager and voicemail numbers each have their own flag and error code.
            if (phoneNumberType == PhoneNumberType.PAGER && !allowPagerType)
            {
                throw new ValidationException(owner, executionOptions, "itgenacc135", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc135_msg"), allowedTypesHint, null, phoneNumber);
            }

            if (phoneNumberType == PhoneNumberType.VOICEMAIL && !allowVoicemailType)
            {
                throw new ValidationException(owner, executionOptions, "itgenacc136", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc136_msg"), allowedTypesHint, null, phoneNumber);
            }

            // Toll-free, premium-rate and shared-cost numbers are treated as one service category
            // governed by allowServiceNumberType.
            if (phoneNumberType == PhoneNumberType.TOLL_FREE
                || phoneNumberType == PhoneNumberType.PREMIUM_RATE
                || phoneNumberType == PhoneNumberType.SHARED_COST)
            {
                if (!allowServiceNumberType)
                {
                    throw new ValidationException(owner, executionOptions, "itgenacc137", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc137_msg"), allowedTypesHint, null, phoneNumber);
                }
            }

            // At least one must accept the type.
            if (phoneNumberType == PhoneNumberType.FIXED_LINE_OR_MOBILE)
            {
                // The library cannot tell fixed from mobile for these numbers, so one allowed kind
                // is enough; allowFixedLine true and allowMobileLine false still passes.
                if (!allowMobileLine && !allowFixedLine)
                {
                    throw new ValidationException(owner, executionOptions, "itgenacc141", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc141_msg"), allowedTypesHint, null, phoneNumber);
                }
            }
            else
            {
                // Personal numbers are counted as mobile, so allowMobileLine governs them.
                if (phoneNumberType == PhoneNumberType.MOBILE || phoneNumberType == PhoneNumberType.PERSONAL_NUMBER)
                {
                    if (!allowMobileLine)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenacc138", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc138_msg"), allowedTypesHint, null, phoneNumber);
                    }
                }

                // VOIP and UAN numbers are counted as fixed lines, so allowFixedLine governs them.
                if (phoneNumberType == PhoneNumberType.VOIP || phoneNumberType == PhoneNumberType.FIXED_LINE || phoneNumberType == PhoneNumberType.UAN)
                {
                    if (!allowFixedLine)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenacc139", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc139_msg"), allowedTypesHint, null, phoneNumber);
                    }
                }
            }
        }
        catch (Exception toAugment)
        {
            // The detected type, e.g. "MOBILE", is added to whatever was thrown above, including
            // the system error for missing flags.
            toAugment.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-phone-number-type", phoneNumberType.ToString());

            // A bare throw keeps the original exception and its stack trace after adding the data.
            throw;
        }
    }

    /// <summary>
    /// These are the messages meant for the user, which ValidateAndCompletePhoneNumber passes on
    /// unchanged; codes left out, such as itgenacc131 and itgenacc133, are wrapped into a generic
    /// invalid-number error instead, so adding or removing a code here changes what the user is
    /// told.
    /// </summary>
    private static readonly HashSet<string> _critical =
    [
        "itgenacc130",
        "itgenacc132",
        "itgenacc134",
        "itgenacc135",
        "itgenacc136",
        "itgenacc137",
        "itgenacc138",
        "itgenacc139",
        "itgenacc141",
    ];
}
