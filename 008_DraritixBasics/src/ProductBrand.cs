using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using static Draritix.Basics.StringifyFormat;

namespace Draritix.Basics;

/// <summary>
/// Brand of the licensor.
/// </summary>
public class ProductBrand
{
    /// <summary>
    /// Gets which well-known brand is used for this object.
    /// </summary>
    public KnownProductBrand KnownProductBrand { get; private set; }

    /// <summary>
    /// Gets the commercial label.
    /// </summary>
    public String CommercialLabel { get; private set; }

    /// <summary>
    /// Gets the code.
    /// </summary>
    public String Code { get; private set; }

    /// <summary>
    /// Gets the XAML theme.
    /// </summary>
    public String XamlTheme { get; private set; }

    /// <summary>
    /// Gets the application name casing.
    /// </summary>
    public ApplicationNameCasing ApplicationNameCasing { get; private set; }

    /// <summary>
    /// Gets if this object is an OEM.
    /// </summary>
    public Boolean Oem { get; private set; }

    /// <summary>
    /// Gets the maximized number of administrations which can be open at the same time, when not configured at license level.
    /// </summary>
    public Int32? MaxAvailablePartitions { get; private set; }

    /// <summary>
    /// Gets the maximized number of API requests which can be active at the same time, when not configured at license level.
    /// </summary>
    public Int32? MaxParallelRequests { get; private set; }

    /// <summary>
    /// Gets the list of agreement codes for the situation the Licensor uses the software themselves.
    /// </summary>
    public String[] AgreementCodesSelfUse { get; private set; }

    /// <summary>
    /// Gets the negotiated licensor code.
    /// </summary>
    public String LicensorCode { get; private set; }

    /// <summary>
    /// Gets the negotiated code information.
    /// </summary>
    public String LicensorLabel { get; private set; }

    /// <summary>
    /// Gets the name of the sender of the license key email.
    /// </summary>
    public String LicenseKeyMailSenderName { get; private set; }

    /// <summary>
    /// Gets if the recipient should always be the LicenseKeyEmailRecipientEmail property.
    /// </summary>
    public Boolean LicenseKeyMailToFixedRecipient { get; private set; }

    /// <summary>
    /// Gets the template processed to create the content of the notification sent to the licensee.
    /// </summary>
    public String LicenseKeyMailBodyTemplate { get; private set; }

    /// <summary>
    /// Gets the support phone this brand does not like to use anymore.
    /// </summary>
    public String SupportPhoneDieing { get; private set; }

    /// <summary>
    /// Gets the support email this brand does not like to use anymore.
    /// </summary>
    public String SupportEmailDieing { get; private set; }

    /// <summary>
    /// Gets the community forums url.
    /// </summary>
    public String CommunityForumsUrl { get; private set; }

    /// <summary>
    /// Gets the email address of the sender of the license key email.
    /// </summary>
    public String LicenseKeyMailSenderEmail { get; private set; }

    /// <summary>
    /// Gets the email address of the recipient of the license key email, on FixedEmailRecipient is true.
    /// </summary>
    public String LicenseKeyFixedRecipientEmail { get; private set; }

    /// <summary>
    /// Gets the name of the recipient of the license key email, on FixedEmailRecipient is true.
    /// </summary>
    public String LicenseKeyFixedRecipientName { get; private set; }

    /// <summary>
    /// Gets the base year for inflation indexation.
    /// </summary>
    public Int32? RateIndexationBaseYear { get; private set; }

    /// <summary>
    /// Gets the baseline daily rate for these products. Tracking & Collecting edition.
    /// </summary>
    public Decimal? DailyRateTcEur { get; private set; }

    /// <summary>
    /// Gets the baseline daily rate for these products. Service Collection edition.
    /// </summary>
    public Decimal? DailyRateScEur { get; private set; }

    internal ProductBrand(
        KnownProductBrand knownProductBrand,
        String commercialLabel,
        String xamlTheme,
        ApplicationNameCasing initialApplicationNameCasing,
        Boolean isOem,
        Int32? initialMaxAvailablePartitions,
        Int32? initialMaxParallelRequests,
        String[] agreementCodesSelfUse,
        String licensorCode,
        String licensorLabel,
        String? supportPhone,
        String? supportEmail,
        String? communityForumsUrl,

        String licenseKeyMailSenderEmail,
        String licenseKeyMailSenderName,
        Boolean licenseKeyMailToFixedRecipient,
        String licenseKeyFixedRecipientEmail,
        String licenseKeyFixedRecipientName,

        Int32? rateIndexationBaseYear,
        Decimal? dailyRateTcEur,
        Decimal? dailyRateScEur,
        String licenseKeyMailBodyTemplate
    )
    {
        KnownProductBrand = knownProductBrand;
        CommercialLabel = commercialLabel;
        // Code is the enum member name, e.g. KnownProductBrand.Exact gives "Exact". It can differ
        // from CommercialLabel, which is "exact".
        Code = $"{knownProductBrand}";
        XamlTheme = xamlTheme;
        ApplicationNameCasing = initialApplicationNameCasing;
        Oem = isOem;
        // Null means the brand sets no default limit.
        MaxAvailablePartitions = initialMaxAvailablePartitions;
        MaxParallelRequests = initialMaxParallelRequests;
        AgreementCodesSelfUse = agreementCodesSelfUse;
        LicensorCode = licensorCode;
        LicensorLabel = licensorLabel;

        // All shown brands pass null for phone and email, so both properties can be null.
        SupportPhoneDieing = supportPhone;
        SupportEmailDieing = supportEmail;
        CommunityForumsUrl = communityForumsUrl;

        LicenseKeyMailSenderEmail = licenseKeyMailSenderEmail;
        LicenseKeyMailSenderName = licenseKeyMailSenderName;

        LicenseKeyMailToFixedRecipient = licenseKeyMailToFixedRecipient;
        LicenseKeyMailBodyTemplate = licenseKeyMailBodyTemplate;
        LicenseKeyFixedRecipientEmail = licenseKeyFixedRecipientEmail;
        LicenseKeyFixedRecipientName = licenseKeyFixedRecipientName;

        RateIndexationBaseYear = rateIndexationBaseYear;
        DailyRateTcEur = dailyRateTcEur;
        DailyRateScEur = dailyRateScEur;
    }

    /// <summary>
    /// Each is null until its property is first read; GetProductBrand fills it under lockZenlalix.
    /// </summary>
    private static ProductBrand zenlalix;
    private static ProductBrand cyteMex;
    private static ProductBrand exact;
    private static ProductBrand draritix;

    /// <summary>
    /// One lock guards the creation of all four brands, so creating one brand briefly blocks
    /// creating another.
    /// </summary>
    private static readonly object lockZenlalix = new object();

    /// <summary>
    /// Returns the cached brand in the given field, creating it on first use. Once the field is
    /// set, all other arguments are ignored, so a different value passed on a later call has no
    /// effect.
    /// </summary>
    private static ProductBrand GetProductBrand(
        ref ProductBrand productBrand,

        KnownProductBrand knownProductBrand,
        String commercialLabel,
        String xamlTheme,
        ApplicationNameCasing applicationNameCasing,
        Boolean isOem,
        Int32? maxAvailablePartitions,
        Int32? maxParallelRequests,
        String[] agreementCodesSelfUse,
        String code,
        String licensorLabel,
        String supportPhone,
        String supportEmail,
        String communityForumsUrl,
        String licenseKeyMailSenderEmail,
        String licenseKeyMailSenderName,
        Boolean licenseKeyMailToFixedRecipient,
        String licenseKeyFixedRecipientEmail,
        String licenseKeyFixedRecipientName,

        Int32? rateIndexationBaseYear,
        Decimal? dailyRateTcEur,
        Decimal? dailyRateScEur,

        String licenseKeyMailBodyTemplate)
    {
        // Checked once outside the lock so later calls skip locking, and again inside it so two
        // threads racing on first access cannot both build a brand. Each field is assigned at most
        // once per process.
        if (productBrand == null)
        {
            lock (lockZenlalix)
            {
                if (productBrand == null)
                {
                    // The code argument becomes the LicensorCode of the new instance, not its
                    // Code. Code is always derived from the brand enum.
                    productBrand = new ProductBrand(
                        knownProductBrand
                        , commercialLabel
                        , xamlTheme
                        , applicationNameCasing
                        , isOem
                        , maxAvailablePartitions
                        , maxParallelRequests
                        , agreementCodesSelfUse
                        , code
                        , licensorLabel
                        , supportPhone
                        , supportEmail
                        , communityForumsUrl

                        , licenseKeyMailSenderEmail
                        , licenseKeyMailSenderName
                        , licenseKeyMailToFixedRecipient
                        , licenseKeyFixedRecipientEmail
                        , licenseKeyFixedRecipientName

                        , rateIndexationBaseYear
                        , dailyRateTcEur
                        , dailyRateScEur

                        , licenseKeyMailBodyTemplate
                    );
                }
            }
        }

        return productBrand;
    }

    /// <summary>
    /// Gets the preferred application name casing depending on this brand.
    /// </summary>
    /// <param name="applicationName">Application name</param>
    /// <returns>Cased name.</returns>
    [return: NotNullIfNotNull(nameof(applicationName))]
    public String GetApplicationPreferredCasing(String applicationName)
    {
        // Null or empty is returned as is, matching the NotNullIfNotNull contract.
        if (String.IsNullOrEmpty(applicationName))
            return applicationName;

        if (ApplicationNameCasing == ApplicationNameCasing.Unchanged)
            return applicationName;

        // ToLower() and ToUpper() without arguments use the current culture, so results can vary
        // by culture. For example, "Draritix Suite" becomes "draritix suite".
        if (ApplicationNameCasing == ApplicationNameCasing.ToLower)
            return applicationName.ToLower();

        if (ApplicationNameCasing == ApplicationNameCasing.ToUpper)
            return applicationName.ToUpper();

        // Any other enum value leaves the name unchanged.
        return applicationName;
    }

    /// <summary>
    /// Gets the support forum Url specific for given application category.
    /// </summary>
    /// <param name="owner">Duct tape for passing the context throughout the call stack. Use null is no context available.</param>
    /// <param name="executionOptions">Indication of behaviour for this execution.</param>
    /// <param name="forumsUrlPath">Url path specific for an application category.</param>
    /// <returns>Full URL for a specific brand.</returns>
    public String GetCommunityForumsUrl(GlobalState owner, ExecutionOptions executionOptions, String forumsUrlPath)
    {
        // If either part is null or empty, the base URL is returned unchanged, which can be null.
        if (String.IsNullOrEmpty(CommunityForumsUrl) || String.IsNullOrEmpty(forumsUrlPath))
            return CommunityForumsUrl;

        // Trailing slashes are trimmed to avoid a doubled slash. For example, base "root/" with
        // path "excel" gives "root/tag/excel".
        return FormatSafe(
            "{0}/tag/{1}",
            CommunityForumsUrl.TrimEnd('/'),
            forumsUrlPath
        );
    }

    /// <summary>
    /// Zenlalix integration provider for Excel.
    /// </summary>
    public static ProductBrand Zenlalix
    {
        get
        {
            // These values take effect only on the first read of this property. Later reads return
            // the same instance. Zenlalix allows 100 open administrations and 1 parallel API
            // request by default.
            return GetProductBrand(
                ref zenlalix
                , KnownProductBrand.Zenlalix
                , "Zenlalix"
                , "ZenlalixTheme.xaml"
                , ApplicationNameCasing.Unchanged
                , true
                , 100
                , 1
                , new String[] { "L418153558" }
                , "57210950"
                , "Zenlalix"
                , null
                , null
                , null
                , "zenlalix-licensedesk@draritix.example"
                , "Draritix OEM License Desk for Zenlalix Excel Add-in"
                , true
                , "info@zenlalix.example"
                , "Zenlalix Excel add-in"
                , null
                , null
                , null

                , @"{lvr_lvr_plaats}, {license_issued}

Dear Zenlalix excel Add-in License Coordinator,

The email contains the license key for the license {unt_serienummer} granted to {lvr_egr_naam} for the product '{ust_omschrijving}' ({ust_code}).

{mail_note}{res:fenladex_licmail_license_registration_on}
{res:fenladex_licmail_signatory_name}{res:fenladex_colon_as_separator} {lvr_egr_gbr_naam_sig}
{res:fenladex_licmail_signatory_title}{res:fenladex_colon_as_separator} {lvr_egr_gbr_functie_sig}

{res:fenladex_licmail_name}{res:fenladex_colon_as_separator} {lvr_egr_naam}
{res:fenladex_licmail_address}{res:fenladex_colon_as_separator} {lvr_egr_adres_regel_1}
{res:fenladex_licmail_postal_code}{res:fenladex_colon_as_separator} {lvr_egr_postcode}
{res:fenladex_licmail_city}{res:fenladex_colon_as_separator} {lvr_egr_plaats}
{res:fenladex_licmail_country}{res:fenladex_colon_as_separator} {lvr_egr_land}

{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_egr_kvk_nummer}
{res:fenladex_licmail_web_site}{res:fenladex_colon_as_separator} {lvr_egr_website_url}
{res:fenladex_licmail_email_address}{res:fenladex_colon_as_separator} {lvr_egr_email_adres}
{res:fenladex_licmail_phone_number}{res:fenladex_colon_as_separator} {lvr_egr_werk_tel}

{res:fenladex_licmail_license_key_is}

{license_key_start}
{license_key}
{license_key_end}

{res:fenladex_licmail_to_install_license}
1. {res:fenladex_licmail_pls_start_app}
2. {res:fenladex_licmail_go_to_license}
3. Please select all text AFTER the leading line '{license_key_start}' and before the trailing line with '{license_key_end}'. DO NOT EXCLUDE ANY OTHER TEXT. MAKE SURE YOU HAVE SELECTED ALL LINES BETWEEN.
4. {res:fenladex_licmail_paste_license_key_text}
5. {res:fenladex_licmail_close_and_restart_app}

{res:fenladex_licmail_regards_comma}
{lvr_lvr_naam}

{lvr_lvr_adres_regel_1}
{lvr_lvr_land}-{lvr_lvr_postcode} {lvr_lvr_plaats}

{lvr_lvr_website_url}
{lvr_lvr_email_adres}
{lvr_lvr_werk_tel}
{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_lvr_kvk_nummer}

{res:fenladex_licmail_profile}{res:fenladex_colon_as_separator} DEFAULT
{res:fenladex_licmail_process_code}{res:fenladex_colon_as_separator} {tak_code}
{res:fenladex_licmail_unique_license_key_id}{res:fenladex_colon_as_separator} {license_id}"
            );
        }
    }

    /// <summary>
    /// Company.info integration provider for Excel.
    /// </summary>
    public static ProductBrand CyteMex
    {
        get
        {
            return GetProductBrand(
                ref cyteMex
                , KnownProductBrand.CyteMex
                , "Company.info"
                , "CyteMexTheme.xaml"
                , ApplicationNameCasing.Unchanged
                , true
                , 2
                , 1
                , new String[] { "L515180397" }
                , "33302047"
                , "Company.info"
                , null
                , null
                , null
                , "cytemex-licensedesk@draritix.example"
                , "Draritix OEM License Desk for Company.info Excel Add-in"
                , true
                , "pat.example@draritix.example"
                , "Pat Example"
                , null
                , null
                , null

                , @"{lvr_lvr_plaats}, {license_issued}

Dear Company.info excel Add-in License Coordinator,

The email contains the license key for the license {unt_serienummer} granted to {lvr_egr_naam} for the product '{ust_omschrijving}' ({ust_code}).

{mail_note}{res:fenladex_licmail_license_registration_on}
{res:fenladex_licmail_signatory_name}{res:fenladex_colon_as_separator} {lvr_egr_gbr_naam_sig}
{res:fenladex_licmail_signatory_title}{res:fenladex_colon_as_separator} {lvr_egr_gbr_functie_sig}

{res:fenladex_licmail_name}{res:fenladex_colon_as_separator} {lvr_egr_naam}
{res:fenladex_licmail_address}{res:fenladex_colon_as_separator} {lvr_egr_adres_regel_1}
{res:fenladex_licmail_postal_code}{res:fenladex_colon_as_separator} {lvr_egr_postcode}
{res:fenladex_licmail_city}{res:fenladex_colon_as_separator} {lvr_egr_plaats}
{res:fenladex_licmail_country}{res:fenladex_colon_as_separator} {lvr_egr_land}

{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_egr_kvk_nummer}
{res:fenladex_licmail_web_site}{res:fenladex_colon_as_separator} {lvr_egr_website_url}
{res:fenladex_licmail_email_address}{res:fenladex_colon_as_separator} {lvr_egr_email_adres}
{res:fenladex_licmail_phone_number}{res:fenladex_colon_as_separator} {lvr_egr_werk_tel}

{res:fenladex_licmail_license_key_is}

{license_key_start}
{license_key}
{license_key_end}

{res:fenladex_licmail_to_install_license}
1. {res:fenladex_licmail_pls_start_app}
2. {res:fenladex_licmail_go_to_license}
3. Please select all text AFTER the leading line '{license_key_start}' and before the trailing line with '{license_key_end}'. DO NOT EXCLUDE ANY OTHER TEXT. MAKE SURE YOU HAVE SELECTED ALL LINES BETWEEN.
4. {res:fenladex_licmail_paste_license_key_text}
5. {res:fenladex_licmail_close_and_restart_app}

{res:fenladex_licmail_regards_comma}
{lvr_lvr_naam}

{lvr_lvr_adres_regel_1}
{lvr_lvr_land}-{lvr_lvr_postcode} {lvr_lvr_plaats}

{lvr_lvr_website_url}
{lvr_lvr_email_adres}
{lvr_lvr_werk_tel}
{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_lvr_kvk_nummer}

{res:fenladex_licmail_profile}{res:fenladex_colon_as_separator} DEFAULT
{res:fenladex_licmail_process_code}{res:fenladex_colon_as_separator} {tak_code}
{res:fenladex_licmail_unique_license_key_id}{res:fenladex_colon_as_separator} {license_id}"
            );
        }
    }

    /// <summary>
    /// Exact Excel plug-in.
    /// </summary>
    public static ProductBrand Exact
    {
        get
        {
            // Exact has no default limits and no self-use agreement codes, so
            // AgreementCodesSelfUse is null for this brand.
            return GetProductBrand(
                ref exact
                , KnownProductBrand.Exact
                , "exact"
                , "ExactOnlineTheme.xaml"
                , ApplicationNameCasing.ToLower
                , true
                , null
                , null
                , null
                , "-----"
                , "Exact"
                , null
                , null
                , null
                , "exact-licensedesk@draritix.example"
                , "Draritix OEM License Desk for Exact Excel Add-in"
                , true
                , "pat.example@draritix.example"
                , "Pat Example"
                , null
                , null
                , null

                , @"{lvr_lvr_plaats}, {license_issued}

Dear Zenlalix excel Add-in License Coordinator,

The email contains the license key for the license {unt_serienummer} granted to {lvr_egr_naam} for the product '{ust_omschrijving}' ({ust_code}).

{mail_note}{res:fenladex_licmail_license_registration_on}
{res:fenladex_licmail_signatory_name}{res:fenladex_colon_as_separator} {lvr_egr_gbr_naam_sig}
{res:fenladex_licmail_signatory_title}{res:fenladex_colon_as_separator} {lvr_egr_gbr_functie_sig}

{res:fenladex_licmail_name}{res:fenladex_colon_as_separator} {lvr_egr_naam}
{res:fenladex_licmail_address}{res:fenladex_colon_as_separator} {lvr_egr_adres_regel_1}
{res:fenladex_licmail_postal_code}{res:fenladex_colon_as_separator} {lvr_egr_postcode}
{res:fenladex_licmail_city}{res:fenladex_colon_as_separator} {lvr_egr_plaats}
{res:fenladex_licmail_country}{res:fenladex_colon_as_separator} {lvr_egr_land}

{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_egr_kvk_nummer}
{res:fenladex_licmail_web_site}{res:fenladex_colon_as_separator} {lvr_egr_website_url}
{res:fenladex_licmail_email_address}{res:fenladex_colon_as_separator} {lvr_egr_email_adres}
{res:fenladex_licmail_phone_number}{res:fenladex_colon_as_separator} {lvr_egr_werk_tel}

{res:fenladex_licmail_license_key_is}

{license_key_start}
{license_key}
{license_key_end}

{res:fenladex_licmail_to_install_license}
1. {res:fenladex_licmail_pls_start_app}
2. {res:fenladex_licmail_go_to_license}
3. Please select all text AFTER the leading line '{license_key_start}' and before the trailing line with '{license_key_end}'. DO NOT EXCLUDE ANY OTHER TEXT. MAKE SURE YOU HAVE SELECTED ALL LINES BETWEEN.
4. {res:fenladex_licmail_paste_license_key_text}
5. {res:fenladex_licmail_close_and_restart_app}

{res:fenladex_licmail_regards_comma}
{lvr_lvr_naam}

{lvr_lvr_adres_regel_1}
{lvr_lvr_land}-{lvr_lvr_postcode} {lvr_lvr_plaats}

{lvr_lvr_website_url}
{lvr_lvr_email_adres}
{lvr_lvr_werk_tel}
{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_lvr_kvk_nummer}

{res:fenladex_licmail_profile}{res:fenladex_colon_as_separator} DEFAULT
{res:fenladex_licmail_process_code}{res:fenladex_colon_as_separator} {tak_code}
{res:fenladex_licmail_unique_license_key_id}{res:fenladex_colon_as_separator} {license_id}"
            );
        }
    }

    /// <summary>
    /// Draritix applications.
    /// </summary>
    public static ProductBrand Draritix
    {
        get
        {
            // The rates are integer constants widened to Decimal? when passed. Only this brand
            // sets an index base year and rates; the others pass null.
            const Int32 dailyRateTcEur = 1162;
            const Int32 dailyRateScEur = 1614;

            // Not OEM and no fixed recipient, so the two fixed-recipient fields stay null. This is
            // the only brand with a forums URL.
            return GetProductBrand(
                ref draritix
                , KnownProductBrand.Draritix
                , "draritix"
                , "DraritixTheme.xaml"
                , ApplicationNameCasing.ToLower
                , false
                , null
                , null
                , new String[] { "L120", "L140756761" }
                , "13031406"
                , "Draritix"
                , null
                , null
                , "https://forums.draritix.example"
                , "licensedesk@draritix.example"
                , "Draritix License Desk"
                , false
                , null
                , null
                , 2023
                , dailyRateTcEur
                , dailyRateScEur
                , @"{lvr_lvr_plaats}, {license_issued}

{res:fenladex_licmail_dear_lic_cp}

{res:fenladex_licmail_welcome_lic_why}

{res:fenladex_licmail_welcome_email_key}

{res:fenladex_licmail_download_location}

{mail_note}{res:fenladex_licmail_license_registration_on}

{res:fenladex_licmail_signatory_name}{res:fenladex_colon_as_separator} {lvr_egr_gbr_naam_sig}
{res:fenladex_licmail_signatory_title}{res:fenladex_colon_as_separator} {lvr_egr_gbr_functie_sig}

{res:fenladex_licmail_person_role_cp}{res:fenladex_colon_as_separator} {lvr_egr_gbr_naam_cp}

{res:fenladex_licmail_name}{res:fenladex_colon_as_separator} {lvr_egr_naam}
{res:fenladex_licmail_address}{res:fenladex_colon_as_separator} {lvr_egr_adres_regel_1}
{res:fenladex_licmail_postal_code}{res:fenladex_colon_as_separator} {lvr_egr_postcode}
{res:fenladex_licmail_city}{res:fenladex_colon_as_separator} {lvr_egr_plaats}
{res:fenladex_licmail_country}{res:fenladex_colon_as_separator} {lvr_egr_land}

{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_egr_kvk_nummer}
{res:fenladex_licmail_web_site}{res:fenladex_colon_as_separator} {lvr_egr_website_url}
{res:fenladex_licmail_email_address}{res:fenladex_colon_as_separator} {lvr_egr_email_adres}
{res:fenladex_licmail_phone_number}{res:fenladex_colon_as_separator} {lvr_egr_werk_tel}

{res:fenladex_licmail_license_key_is}

{license_key_start}
{license_key}
{license_key_end}

{res:fenladex_licmail_to_install_license}

1. {res:fenladex_licmail_pls_start_app}
2. {res:fenladex_licmail_go_to_license}
3. {res:fenladex_licmail_select_all_lic_lines}
4. {res:fenladex_licmail_paste_license_key_text}
5. {res:fenladex_licmail_close_and_restart_app}

{res:fenladex_licmail_support_installing_license}

{res:fenladex_licmail_regards_comma}

{res:fenladex_cloud_lic_draritix_license_desk}

{lvr_lvr_naam}
{lvr_lvr_adres_regel_1}
{lvr_lvr_land}-{lvr_lvr_postcode} {lvr_lvr_plaats}

{lvr_lvr_website_url}
{lvr_lvr_email_adres}
{lvr_lvr_werk_tel}
{res:fenladex_licmail_number_cc}{res:fenladex_colon_as_separator} {lvr_lvr_kvk_nummer}

{res:fenladex_licmail_unique_license_key_id}{res:fenladex_colon_as_separator} {license_id}"
            );
        }
    }

    /// <summary>
    /// Retrieves all licensors.
    /// </summary>
    /// <returns>Licensors</returns>
    public static IEnumerable<ProductBrand> All()
    {
        // This order sets the search order for GetProductBrandByLicensorCode. Enumerating creates
        // each brand on first access.
        yield return Zenlalix;
        yield return CyteMex;
        yield return Exact;
        yield return Draritix;
    }

    /// <summary>
    /// Gets the product brand with the given code.
    /// </summary>
    /// <param name="owner">Duct tape for passing the context throughout the call stack. Use null is no context available.</param>
    /// <param name="executionOptions">Indication of behaviour for this execution.</param>
    /// <param name="licensorCode">Requested licensor code.</param>
    /// <exception cref="DraritixSystemException">No licensor with given code is found.</exception>
    /// <returns>Found brand.</returns>
    public static ProductBrand GetProductBrandByLicensorCode(
        GlobalState owner,
        ExecutionOptions executionOptions,
        String licensorCode
    )
    {
        // Ordinal, case-sensitive match against the codes in All() order; the first match wins.
        // The iterator stops at that match, so brands after it are not created. A null or unknown
        // code finds nothing and leads to the exception below.
        var licensor= All().FirstOrDefault(l => l.LicensorCode == licensorCode);

        if (licensor == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenpbd001", "Could not find licensor with code '" + licensorCode + "'.");

        return licensor;
    }

    private static Dictionary<String, ProductBrand> brandByProductName = new Dictionary<String, ProductBrand>(4);

    private static Boolean TryGetCachedBrand(String key, out ProductBrand result)
    {
        lock (brandByProductName)
        {
            return brandByProductName.TryGetValue(key, out result);
        }
    }

    /// <summary>
    /// Extracts the brand of the given product name.
    /// </summary>
    /// <param name="owner">Duct tape for passing the context throughout the call stack. Use null is no context available.</param>
    /// <param name="executionOptions">Indication of behaviour for this execution.</param>
    /// <param name="productName">Product name</param>
    /// <returns>Brand found within product name.</returns>
    public static ProductBrand ExtractBrand(GlobalState owner, ExecutionOptions executionOptions, String productName)
    {
        // A null or empty name is not cached and never traced; it always maps to Draritix.
        if (String.IsNullOrEmpty(productName))
            return Draritix;

        // The invariant culture keeps the key and the prefix tests independent of the current
        // culture.
        var productNameUppercased = productName.ToUpperInvariant();

        // Cache keyed by the upper-cased name, so "Exact Online" and "EXACT ONLINE" share one
        // entry. A hit is read under the lock and returns without classifying. The map gains one
        // entry per distinct name seen.
        if (!TryGetCachedBrand(productNameUppercased, out var result))
        {
            lock (brandByProductName)
            {
                // Repeated under the lock so that only one thread classifies a given name and
                // writes its trace line.
                if (!brandByProductName.TryGetValue(productNameUppercased, out result))
                {
                    // Prefix checks in a fixed order: the first match wins and anything unmatched
                    // falls back to Draritix. The prefix test also matches longer names, e.g.
                    // "EXACTLY" maps to Exact.
                    if (productNameUppercased.StartsWith("ZENLALIX", StringComparison.Ordinal))
                        result = ProductBrand.Zenlalix;
                    else if (productNameUppercased.StartsWith("EXACT", StringComparison.Ordinal))
                        result = ProductBrand.Exact;
                    else if (productNameUppercased.StartsWith("COMPANY.INFO", StringComparison.Ordinal))
                        result = ProductBrand.CyteMex;
                    else
                        result = ProductBrand.Draritix;

                    // Written only when a name is first classified, not on cache hits.
                    DraritixTrace.WriteLine(owner, executionOptions, $"The product name '{productName}' matches the brand '{result.Code}' and commercial label '{result.CommercialLabel}'.", "itgenpbd003", LoggingLevel.Debug);

                    brandByProductName.AddSafe(owner, executionOptions, productNameUppercased, result);
                }
            }
        }

        return result;
    }

    private static readonly object lockProductBrand = new object();
    private static ProductBrand applicationBrand = null;

    /// <summary>
    /// Gets the brand for the product of the current application.
    /// </summary>
    /// <param name="owner">Duct tape for passing the context throughout the call stack. Use null is no context available.</param>
    /// <param name="executionOptions">Indication of behaviour for this execution.</param>
    /// <returns>Brand of the top level application running at the moment.</returns>
    public static ProductBrand GetApplicationBrand(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // Resolved once per process from the top-level product. Later calls ignore owner and
        // executionOptions and return the first result.
        if (applicationBrand == null)
        {
            lock (lockProductBrand)
            {
                if (applicationBrand == null)
                {
                    var currentProductName = AssemblyInfo.GetTopLevelProduct(owner, executionOptions);

                    // An empty product name resolves to Draritix via ExtractBrand.
                    applicationBrand = ExtractBrand(owner, executionOptions, currentProductName);
                }
            }
        }

        return applicationBrand;
    }

    /// <summary>Returns a string that represents the current object.</summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        // For example, Zenlalix gives "Zenlalix (Zenlalix)", because Code is the enum name.
        return $"{Code} ({KnownProductBrand})";
    }
}
