/*
 * Gives each UI text key a static accessor on the partial DefaultCloudTranslations class. Every
 * accessor takes the GlobalState owner and ExecutionOptions that the shared TranslationsBase
 * lookup needs to pick a translation. The app store, mail template, status page and database token
 * accessors call GetTranslationOfKey with the key alone. The discretion, list column and user
 * message accessors call GetTranslationOfKeyOrSourceText with an English source text beside the
 * key. Keys ending in _par1 or _par2 carry that many placeholders: the key-only accessors return
 * the template unformatted for the caller to fill, while the three accessors with object
 * parameters pass the looked-up template and their arguments to StringifyFormat.FormatSafe.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Provides access to localized and translated UI texts.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{

    /// <summary>
    /// Passes the key literal, spelled the same as the method name, to the shared lookup and
    /// returns its result as is, with no fallback text supplied. Every block-bodied accessor below
    /// has this shape. Renaming a method therefore leaves its key unchanged, but editing the
    /// literal points it at a different entry.
    /// </summary>
    public static string fenladex_cloud_appstore_badge_customers(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Whatever GetTranslationOfKey returns for an unknown key reaches the caller unchanged,
        // because this accessor adds no default of its own.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_badge_customers");
    }

    /// <summary>
    /// Like every accessor here, the result depends on owner and executionOptions, so callers must
    /// pass the context of the current request rather than a shared one.
    /// </summary>
    public static string fenladex_cloud_appstore_verified_publisher(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_verified_publisher");
    }

    /// <summary>
    /// A separate key from the install hint and ask-superuser texts below, so each can be
    /// translated on its own.
    /// </summary>
    public static string fenladex_cloud_appstore_needs_organisation(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_needs_organisation");
    }

    /// <summary>
    /// Singular connection label. The plural connection texts further down use their own keys.
    /// </summary>
    public static string fenladex_cloud_appstore_connection(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connection");
    }

    public static string fenladex_cloud_appstore_platform(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_platform");
    }

    /// <summary>
    /// Returns only the translated label. Any explanation shown next to it comes from elsewhere.
    /// </summary>
    public static string fenladex_cloud_appstore_why(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_why");
    }

    /// <summary>
    /// Paired with the no accessor below. Both use dedicated app store keys rather than a general
    /// yes/no entry.
    /// </summary>
    public static string fenladex_cloud_appstore_yes(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_yes");
    }

    /// <summary>
    /// Counterpart of the yes accessor above. A change to one key's wording usually needs a
    /// matching change to the other.
    /// </summary>
    public static string fenladex_cloud_appstore_no(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no");
    }

    /// <summary>
    /// The group and values accessors come in application and installation pairs, so four distinct
    /// keys cover both levels.
    /// </summary>
    public static string fenladex_cloud_appstore_group_application(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_group_application");
    }

    /// <summary>
    /// Installation counterpart of the group_application key above.
    /// </summary>
    public static string fenladex_cloud_appstore_group_installation(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_group_installation");
    }

    /// <summary>
    /// Application half of the values pair, kept under its own key.
    /// </summary>
    public static string fenladex_cloud_appstore_values_application(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_values_application");
    }

    /// <summary>
    /// Installation half of the values pair. The literal is split across lines but is still one
    /// key.
    /// </summary>
    public static string fenladex_cloud_appstore_values_installation(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_values_installation");
    }


    /// <summary>
    /// {0} is the name of an organisation.
    /// </summary>
    public static string fenladex_cloud_appstore_install_hint_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Returns the template with {0} still in place, because this accessor takes no argument.
        // The caller must substitute the organisation name, or the raw placeholder will be shown.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_hint_par1");
    }

    public static string fenladex_cloud_appstore_install_ask_superuser(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Plain text with no placeholders, so it can be shown as returned.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_install_ask_superuser");
    }

    /// <summary>
    /// {0} is the name of an organisation.
    /// </summary>
    public static string fenladex_cloud_appstore_installed_for_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Unformatted like the install hint above. A caller fills {0} with the organisation name
        // the application was installed for.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installed_for_par1");
    }

    public static string fenladex_cloud_appstore_data(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Heading-style label with no placeholder.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data");
    }

    public static string fenladex_cloud_appstore_responsible(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Paired with responsible_publisher below. The two keys are fetched separately so each can
        // be translated on its own.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_responsible");
    }

    public static string fenladex_cloud_appstore_responsible_publisher(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Publisher variant of the responsible text, looked up by its own key.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_responsible_publisher");
    }

    public static string fenladex_cloud_appstore_view(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Short label with no arguments.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_view");
    }

    /// <summary>
    /// {0} is the name of an application.
    /// </summary>
    public static string fenladex_cloud_appstore_install_title_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // {0} here is an application name, not an organisation, so a caller reusing
        // organisation-based formatting code would fill in the wrong value.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_title_par1");
    }

    /// <summary>
    /// {0} is the name of an organisation.
    /// </summary>
    public static string fenladex_cloud_appstore_step_consent_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Consent step template with {0} for the organisation, returned unformatted.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_step_consent_par1");
    }

    /// <summary>
    /// {0} is the name of an organisation.
    /// </summary>
    public static string fenladex_cloud_appstore_step_connections_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Connections step template. Like the consent step above it takes an organisation name in
        // {0}.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_step_connections_par1");
    }

    /// <summary>
    /// {0} is the name of an application.
    /// </summary>
    public static string fenladex_cloud_appstore_connections_title_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Title template whose {0} is the application name, unlike the connections step text just
        // above, which takes an organisation.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_connections_title_par1");
    }

    /// <summary>
    /// {0} is the name of an organisation.
    /// </summary>
    public static string fenladex_cloud_appstore_for_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Short template, {0} is an organisation. It must be filled before display.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_for_par1");
    }

    public static string fenladex_cloud_appstore_reads_writes(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Fixed label with no placeholders.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_reads_writes");
    }

    /// <summary>
    /// {0} is the name of an organisation.
    /// </summary>
    public static string fenladex_cloud_appstore_agree_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Agreement template with {0} for the organisation. The agree_required text below is the
        // separate plain message.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_agree_par1");
    }

    public static string fenladex_cloud_appstore_agree_required(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Plain text, returned without formatting.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_agree_required");
    }

    public static string fenladex_cloud_appstore_continue_connections(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Button-style label that moves on to the connections step.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_continue_connections");
    }

    public static string fenladex_cloud_appstore_cancel(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Cancel and back are separate keys, so each can be worded differently.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_cancel");
    }

    public static string fenladex_cloud_appstore_back(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_back");
    }

    /// <summary>
    /// Required and optional are two keys, letting each requirement label be translated
    /// independently.
    /// </summary>
    public static string fenladex_cloud_appstore_requirement_required(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_requirement_required");
    }

    public static string fenladex_cloud_appstore_requirement_optional(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_requirement_optional");
    }

    public static string fenladex_cloud_appstore_choose_connection_intro(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Intro text for choosing a connection, with no placeholders.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_choose_connection_intro");
    }

    public static string fenladex_cloud_appstore_no_connection(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Short label. Its longer explanation comes from the _detail key below.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_connection");
    }

    public static string fenladex_cloud_appstore_no_connection_detail(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Detail text for the no_connection label above.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_no_connection_detail");
    }

    /// <summary>
    /// {0} is the name of a connection type.
    /// </summary>
    public static string fenladex_cloud_appstore_no_candidates_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // {0} is a connection type name, filled by the caller after this returns.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_no_candidates_par1");
    }

    public static string fenladex_cloud_appstore_connect_new(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Label only. The detail template follows under its own key.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connect_new");
    }

    /// <summary>
    /// {0} is the name of a connection type.
    /// </summary>
    public static string fenladex_cloud_appstore_connect_new_detail_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Like no_candidates above, {0} is a connection type name, left for the caller to
        // substitute.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_connect_new_detail_par1");
    }

    public static string fenladex_cloud_appstore_connection_shared(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Plain label with no placeholders.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_connection_shared");
    }

    public static string fenladex_cloud_appstore_needs_renewal(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Plain label with no placeholders.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_appstore_needs_renewal");
    }
    
    /// <summary>
    /// {0} is the name of an application.
    /// </summary>
    public static string fenladex_cloud_appstore_remove_title_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Removal title with {0} for the application name, returned unformatted.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_title_par1");
    }

    /// <summary>
    /// {0} is an organisation and {1} an application.
    /// </summary>
    public static string fenladex_cloud_appstore_remove_body_par2(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Two placeholders: {0} is the organisation and {1} the application. A caller passing them
        // in the other order swaps the names in the sentence.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_body_par2");
    }

    public static string fenladex_cloud_appstore_remove_agreement(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Agreement text for removal, with no placeholders.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_agreement");
    }

    public static string fenladex_cloud_appstore_price_unknown(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Fallback label for a price. The returned text has no placeholder to fill.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_price_unknown");
    }


    /// <summary>
    /// {0} is the internal culture name.
    /// </summary>
    public static string fenladex_cloud_mail_template_par1(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // {0} is the internal culture name, not a display name, and is left for the caller to
        // substitute.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_par1");
    }

    public static string fenladex_cloud_mail_template_subject(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Subject label. The _tip, default_subject and other mail template keys below are fetched
        // on their own.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_subject");
    }

    public static string fenladex_cloud_mail_template_subject_tip(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Tooltip text for the subject field.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_subject_tip");
    }

    public static string fenladex_cloud_mail_template_default_subject(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Default subject text, looked up under its own key rather than derived from the subject
        // label.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
            "fenladex_cloud_mail_template_default_subject");
    }

    public static string fenladex_cloud_mail_template_unsent(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Plain label with no placeholders.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_unsent");
    }

    public static string fenladex_cloud_mail_template_preview(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Preview label. Its tooltip comes from preview_tip below.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_preview");
    }

    public static string fenladex_cloud_mail_template_preview_tip(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Tooltip text for the preview label.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_preview_tip");
    }

    public static string fenladex_cloud_mail_template_html_source(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Plain label for the HTML source.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_html_source");
    }

    public static string fenladex_cloud_mail_template_origin(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Plain label for the template origin.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_origin");
    }

    public static string fenladex_cloud_draritix_statuspage(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Status page text, fetched like the other key-only accessors.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_statuspage");
    }


    public static string fenladex_cloud_database_sts_url_tip(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Tooltip for the URL setting.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_url_tip");
    }

    public static string fenladex_cloud_database_sts_api_token(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Label and tooltip for the API token are two keys, matching the label-then-_tip pattern
        // used for the tenant below.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_api_token");
    }

    public static string fenladex_cloud_database_sts_api_token_tip(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Tooltip half of the API token pair.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_api_token_tip");
    }

    public static string fenladex_cloud_database_sts_tenant(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Label half of the tenant pair.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_tenant");
    }

    public static string fenladex_cloud_database_sts_tenant_tip(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Tooltip half of the tenant pair, the last key-only accessor in this class.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_tenant_tip");
    }


    /// <summary>
    /// From here on, each accessor passes an English source text with its key, so
    /// GetTranslationOfKeyOrSourceText has text to offer when no translation fits. The literal is
    /// therefore both documentation and fallback, and editing it changes what users may see.
    /// </summary>
    public static string fenladex_data_discretion_name(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_name",
            "Draritix Data Discretion (BETA)");

    /// <summary>
    /// The source text names the scale DD0 to DD7. That matches the eight level accessors below,
    /// one per level number.
    /// </summary>
    public static string fenladex_data_discretion_tip(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_tip",
            "A reasonable effort to mask sensitive column values. Every column has a discretion level from DD0 (public) to DD7 (secret).");

    /// <summary>
    /// Title of the notice whose body comes from notice_text below.
    /// </summary>
    public static string fenladex_data_discretion_notice_title(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_notice_title",
            "Reasonable effort, not a guarantee");

    /// <summary>
    /// Notice body. It makes no claim about any particular field.
    /// </summary>
    public static string fenladex_data_discretion_notice_text(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_notice_text",
            "People can record sensitive information in notes or in any other field.");

    /// <summary>
    /// Plain label with no placeholder.
    /// </summary>
    public static string fenladex_data_discretion_suggest_improvement(GlobalState owner,
        ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_suggest_improvement",
            "Suggest an Improvement");

    /// <summary>
    /// Label for the highest level setting. Its tooltip is the next accessor.
    /// </summary>
    public static string fenladex_data_discretion_highest_level(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_highest_level",
            "Highest Discretion Level");

    /// <summary>
    /// By the source text, values above the chosen level are masked. With DD3, columns at DD4 to
    /// DD7 are masked and DD0 to DD3 are shown.
    /// </summary>
    public static string fenladex_data_discretion_highest_level_tip(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_highest_level_tip",
            "Values above this level are masked. Users can only choose a stricter level.");

    /// <summary>
    /// A separate setting for AI clients, with its own label and tooltip keys.
    /// </summary>
    public static string fenladex_data_discretion_highest_level_mcp(GlobalState owner,
        ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_highest_level_mcp",
            "Highest Level for AI via MCP");

    /// <summary>
    /// The source text says this limit applies besides the general highest level, not instead of
    /// it.
    /// </summary>
    public static string fenladex_data_discretion_highest_level_mcp_tip(GlobalState owner,
        ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_highest_level_mcp_tip",
            "Applies to AI clients which read this data container through Draritix MCP Server, besides the highest discretion level.");

    /// <summary>
    /// Per-user variant. The source text ties changes to a super user of the user's own
    /// organisation, as the lcr827 message below also states.
    /// </summary>
    public static string fenladex_data_discretion_highest_level_user_tip(GlobalState owner,
        ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_highest_level_user_tip",
            "Values above this level are masked for this user, in every data container. Only a super user of your organisation can change this. Draritix does not change it.");

    /// <summary>
    /// Question label. The yes, no, tip and saved texts follow under their own keys.
    /// </summary>
    public static string fenladex_data_discretion_parties(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_parties",
            "Can Legal Parties Be a Person?");

    /// <summary>
    /// The yes answer also covers not knowing.
    /// </summary>
    public static string fenladex_data_discretion_parties_yes(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_parties_yes",
            "Yes, or I do not know");

    /// <summary>
    /// The no answer counts nearly-only legal entities as well.
    /// </summary>
    public static string fenladex_data_discretion_parties_no(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_parties_no",
            "No, (nearly) only legal entities");

    /// <summary>
    /// Explains the choice in the source text. Contact persons and employees stay personal data
    /// whichever answer is chosen.
    /// </summary>
    public static string fenladex_data_discretion_parties_tip(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_parties_tip",
            "A private individual, a sole trader or a partnership is a person. Choose No when the legal parties in this data container are never or rarely a person: their names, addresses, VAT numbers and bank accounts then count as business data. Contact persons and employees stay personal data.");

    /// <summary>
    /// Confirmation text whose wording matches the no answer.
    /// </summary>
    public static string fenladex_data_discretion_parties_saved(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_parties_saved",
            "Saved. Everybody who reads this data container now sees the names, addresses, VAT numbers and bank accounts of legal parties as business data.");

    /// <summary>
    /// Label shown in place of a level when no limit is set.
    /// </summary>
    public static string fenladex_data_discretion_no_limit(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_no_limit",
            "No limit");

    /// <summary>
    /// The suffix number in each key, dd0 through dd7, equals the level it names. A caller can
    /// build the key or pick the accessor from the level number, for example level 4 maps to
    /// level_dd4 with fallback Personal.
    /// </summary>
    public static string fenladex_data_discretion_level_dd0(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd0",
            "Public");

    /// <summary>
    /// Level 1 of the eight-step scale.
    /// </summary>
    public static string fenladex_data_discretion_level_dd1(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd1",
            "Unclassified");

    /// <summary>
    /// Level 2 of the scale.
    /// </summary>
    public static string fenladex_data_discretion_level_dd2(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd2",
            "Internal");

    /// <summary>
    /// Level 3 of the scale.
    /// </summary>
    public static string fenladex_data_discretion_level_dd3(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd3",
            "Confidential");

    /// <summary>
    /// Level 4, the first level whose source text names personal data.
    /// </summary>
    public static string fenladex_data_discretion_level_dd4(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd4",
            "Personal");

    /// <summary>
    /// Level 5 of the scale.
    /// </summary>
    public static string fenladex_data_discretion_level_dd5(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd5",
            "Sensitive");

    /// <summary>
    /// Level 6 of the scale.
    /// </summary>
    public static string fenladex_data_discretion_level_dd6(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd6",
            "Special");

    /// <summary>
    /// The top level. Its source text notes that everything is shown, because under the
    /// above-this-level rule no value lies above DD7.
    /// </summary>
    public static string fenladex_data_discretion_level_dd7(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_level_dd7",
            "Secret (everything shown)");

    /// <summary>
    /// {0} is a number and {1} is another number.
    /// </summary>
    public static string fenladex_discretion_contradicted_par2(GlobalState owner, ExecutionOptions executionOptions,
        object misfits, object filled) =>
        StringifyFormat.FormatSafe(
            TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
                "fenladex_discretion_contradicted_par2",
                "{0:N0} of {1:N0} values are something else. Suggest an improvement on https://forums.example."),
            misfits, filled);

    /// <summary>
    /// Plain label for the list of masked columns.
    /// </summary>
    public static string fenladex_data_discretion_masked_columns(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_data_discretion_masked_columns",
            "Masked columns");

    /// <summary>
    /// User message for the lcr827 case. Its text matches the super-user rule in the user tip
    /// above.
    /// </summary>
    public static string fenladex_cloud_lcr827_user_message(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_cloud_lcr827_user_message",
            "Only a super user of the user's own organisation can set the highest discretion level of a user.");

    /// <summary>
    /// States the accepted input: empty, or a whole number from 0 to 7. That is, any one of the
    /// eight DD levels or no limit at all.
    /// </summary>
    public static string fenladex_cloud_lcr828_user_message(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_cloud_lcr828_user_message",
            "The highest discretion level must be empty or a whole number from 0 to 7.");

    /// <summary>
    /// Ribbon label, kept under its own key even though its source text resembles the name accessor
    /// above.
    /// </summary>
    public static string fenladex_ddv_ribbon(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_ddv_ribbon",
            "Data Discretion (BETA)");

    /// <summary>
    /// Message for the dvr152 case. Its text gives DD2 to DD7 as the allowed range for a limit.
    /// </summary>
    public static string fenladex_cloud_dvr152_user_message(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_cloud_dvr152_user_message",
            "A limit of Draritix Data Discretion (BETA) is a level from DD2 to DD7.");

    /// <summary>
    /// Fetches the template first, then formats it with tab. The translated text must keep {0}, or
    /// the tab name drops out. With tab Columns, the source text yields "The details of a data
    /// container have no tab 'Columns'."
    /// </summary>
    public static string fenladex_cloud_dvr155_user_message_par1(GlobalState owner, ExecutionOptions executionOptions,
        object tab) =>
        StringifyFormat.FormatSafe(
            TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
                "fenladex_cloud_dvr155_user_message_par1",
                "The details of a data container have no tab '{0}'."),
            tab);

    /// <summary>
    /// Same lookup-then-format order as above. Alias fills {0}, so an alias of Sales gives "The
    /// data container 'Sales' is not open in this database."
    /// </summary>
    public static string fenladex_cloud_dvr158_user_message_par1(GlobalState owner, ExecutionOptions executionOptions,
        object alias) =>
        StringifyFormat.FormatSafe(
            TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
                "fenladex_cloud_dvr158_user_message_par1",
                "The data container '{0}' is not open in this database."),
            alias);

    /// <summary>
    /// Plain label. Its tooltip is the next accessor.
    /// </summary>
    public static string fenladex_cloud_list_columns(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_cloud_list_columns",
            "Columns");

    /// <summary>
    /// The tooltip's source text says that without a choice, less important columns are hidden when
    /// the list does not fit.
    /// </summary>
    public static string fenladex_cloud_list_columns_tip(GlobalState owner, ExecutionOptions executionOptions) =>
        TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions,
            "fenladex_cloud_list_columns_tip",
            "Choose the columns to show. Without a choice, less important columns are hidden when the list does not fit.");
}
