using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
    /// <summary>
    /// Automatic (fenladex.cloud.list.columns.automatic).
    /// </summary>
    public static string fenladex_cloud_list_columns_automatic(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Every method in this class follows one pattern. The key is the dotted name from the
        // summary with each dot replaced by an underscore, and the last argument is the English
        // source text returned when no translation exists for the key. The method name and the key
        // string must stay equal, so renaming one means renaming the other.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_columns_automatic", "Automatic");
    }

    /// <summary>
    /// hidden for room (fenladex.cloud.list.columns.hidden_for_room).
    /// </summary>
    public static string fenladex_cloud_list_columns_hidden_for_room(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The source text starts in lower case, unlike most labels here, so it can follow other
        // text in the same line. Keep that casing in translations too.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_columns_hidden_for_room", "hidden for room");
    }

    /// <summary>
    /// Sort by (fenladex.cloud.list.sort).
    /// </summary>
    public static string fenladex_cloud_list_sort(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_sort", "Sort by");
    }

    /// <summary>
    /// Ascending, choose to sort descending (fenladex.cloud.list.sort.ascending).
    /// </summary>
    public static string fenladex_cloud_list_sort_ascending(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This text names the current direction and the action a click performs. It therefore
        // pairs with the descending text below, and the two must swap meaning together if the
        // toggle changes.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_sort_ascending", "Ascending, choose to sort descending");
    }

    /// <summary>
    /// Descending, choose to sort ascending (fenladex.cloud.list.sort.descending).
    /// </summary>
    public static string fenladex_cloud_list_sort_descending(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is the mirror of the ascending text above. Each describes its own state first and
        // then the opposite action.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_sort_descending", "Descending, choose to sort ascending");
    }

    /// <summary>
    /// Filter (fenladex.cloud.list.filter).
    /// </summary>
    public static string fenladex_cloud_list_filter(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_filter", "Filter");
    }

    /// <summary>
    /// Add (fenladex.cloud.list.filter.add).
    /// </summary>
    public static string fenladex_cloud_list_filter_add(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_filter_add", "Add");
    }

    /// <summary>
    /// Column (fenladex.cloud.list.filter.column).
    /// </summary>
    public static string fenladex_cloud_list_filter_column(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_filter_column", "Column");
    }

    /// <summary>
    /// Condition (fenladex.cloud.list.filter.condition).
    /// </summary>
    public static string fenladex_cloud_list_filter_condition(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_filter_condition", "Condition");
    }

    /// <summary>
    /// Value (fenladex.cloud.list.filter.value).
    /// </summary>
    public static string fenladex_cloud_list_filter_value(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_filter_value", "Value");
    }

    /// <summary>
    /// Remove filter (fenladex.cloud.list.filter.remove).
    /// </summary>
    public static string fenladex_cloud_list_filter_remove(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_filter_remove", "Remove filter");
    }

    /// <summary>
    /// Clear filters (fenladex.cloud.list.filters.clear).
    /// </summary>
    public static string fenladex_cloud_list_filters_clear(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_filters_clear", "Clear filters");
    }

    /// <summary>
    /// All words must occur; "a phrase" as typed; -word excludes; column:value filters one column, such as code:itgenclr150, status:>=500 or start:2026-11-22. (fenladex.cloud.list.search.tip).
    /// </summary>
    public static string fenladex_cloud_list_search_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The quotes around "a phrase" are escaped for C# and appear as plain double quotes to the
        // user. The examples show the column:value syntax with comparison prefixes such as >=.
        // Translations should keep those tokens untranslated, because the user types them as
        // shown.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_search_tip", "All words must occur; \"a phrase\" as typed; -word excludes; column:value filters one column, such as code:itgenclr150, status:>=500 or start:2026-11-22.");
    }

    /// <summary>
    /// Searching... (fenladex.cloud.list.searching).
    /// </summary>
    public static string fenladex_cloud_list_searching(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_searching", "Searching...");
    }

    /// <summary>
    /// Last 4 days (fenladex.cloud.list.last_4_days).
    /// </summary>
    public static string fenladex_cloud_list_last_4_days(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_last_4_days", "Last 4 days");
    }

    /// <summary>
    /// equals (fenladex.cloud.list.op.eq).
    /// </summary>
    public static string fenladex_cloud_list_op_eq(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The op.* texts are the names of the filter conditions. They are lower case because they
        // sit between a column name and a value, as in "status at least 500". The short suffix of
        // each key (eq, neq, gt, ge, lt, le, sw, ct, nct, on, from, before) identifies the
        // operator. Only the visible wording may be changed, never the key.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_eq", "equals");
    }

    /// <summary>
    /// does not equal (fenladex.cloud.list.op.neq).
    /// </summary>
    public static string fenladex_cloud_list_op_neq(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_neq", "does not equal");
    }

    /// <summary>
    /// greater than (fenladex.cloud.list.op.gt).
    /// </summary>
    public static string fenladex_cloud_list_op_gt(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_gt", "greater than");
    }

    /// <summary>
    /// at least (fenladex.cloud.list.op.ge).
    /// </summary>
    public static string fenladex_cloud_list_op_ge(GlobalState owner, ExecutionOptions executionOptions)
    {
        // "at least" reads as greater than or equal (ge), and "at most" at line 177 as less than
        // or equal (le). Keep the inclusive sense in translations so they stay distinct from gt
        // and lt.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_ge", "at least");
    }

    /// <summary>
    /// less than (fenladex.cloud.list.op.lt).
    /// </summary>
    public static string fenladex_cloud_list_op_lt(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_lt", "less than");
    }

    /// <summary>
    /// at most (fenladex.cloud.list.op.le).
    /// </summary>
    public static string fenladex_cloud_list_op_le(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_le", "at most");
    }

    /// <summary>
    /// starts with (fenladex.cloud.list.op.sw).
    /// </summary>
    public static string fenladex_cloud_list_op_sw(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_sw", "starts with");
    }

    /// <summary>
    /// contains (fenladex.cloud.list.op.ct).
    /// </summary>
    public static string fenladex_cloud_list_op_ct(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_ct", "contains");
    }

    /// <summary>
    /// does not contain (fenladex.cloud.list.op.nct).
    /// </summary>
    public static string fenladex_cloud_list_op_nct(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_nct", "does not contain");
    }

    /// <summary>
    /// on (fenladex.cloud.list.op.on).
    /// </summary>
    public static string fenladex_cloud_list_op_on(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The on, from and before texts name date conditions rather than number comparisons.
        // "from" includes the given day and "before" excludes it, so they mirror ge and lt for
        // dates.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_on", "on");
    }

    /// <summary>
    /// from (fenladex.cloud.list.op.from).
    /// </summary>
    public static string fenladex_cloud_list_op_from(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_from", "from");
    }

    /// <summary>
    /// before (fenladex.cloud.list.op.before).
    /// </summary>
    public static string fenladex_cloud_list_op_before(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_list_op_before", "before");
    }

    /// <summary>
    /// Database &quot;{0}&quot; (fenladex.cloud.appstore.database.par1).
    /// </summary>
    public static string fenladex_cloud_appstore_database_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The par1 suffix marks a text with exactly one placeholder, {0}, which the caller fills
        // in with string formatting. The escaped quotes appear as plain double quotes around the
        // database name. A translation that drops or renumbers {0} loses the name.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_database_par1", "Database \"{0}\"");
    }

    /// <summary>
    /// View and remove the builds, files and container images published for download. (fenladex.cloud.dashboard.admin.downloads.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_downloads_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_downloads_description", "View and remove the builds, files and container images published for download.");
    }

    /// <summary>
    /// View each removal of downloads with what it removed and what failed. (fenladex.cloud.dashboard.admin.removals.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_removals_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_removals_description", "View each removal of downloads with what it removed and what failed.");
    }

    /// <summary>
    /// Maintain the short links that point to the latest download of a product or to an external address. (fenladex.cloud.dashboard.admin.short_links.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_short_links_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_short_links_description", "Maintain the short links that point to the latest download of a product or to an external address.");
    }

    /// <summary>
    /// Maintain the messages shown to users of Draritix Cloud. (fenladex.cloud.dashboard.admin.user_messages.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_user_messages_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_user_messages_description", "Maintain the messages shown to users of Draritix Cloud.");
    }

    /// <summary>
    /// Maintain the products that are offered for download. (fenladex.cloud.dashboard.admin.deliverables.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_deliverables_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_deliverables_description", "Maintain the products that are offered for download.");
    }

    /// <summary>
    /// View the container images published per product and release. (fenladex.cloud.dashboard.admin.container_images.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_container_images_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_container_images_description", "View the container images published per product and release.");
    }

    /// <summary>
    /// View which files were downloaded, when and from where. (fenladex.cloud.dashboard.admin.download_log.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_download_log_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_download_log_description", "View which files were downloaded, when and from where.");
    }

    /// <summary>
    /// Maintain the settings of the Customer Service database, such as the automatic upgrade. (fenladex.cloud.dashboard.admin.settings.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_admin_settings_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_admin_settings_description", "Maintain the settings of the Customer Service database, such as the automatic upgrade.");
    }

    /// <summary>
    /// A short link is published as {0}&lt;slug&gt;. That address forwards to {1}&lt;slug&gt;, which sends the visitor to the target of the short link below. (fenladex.cloud.dla.short_link.route.par2).
    /// </summary>
    public static string fenladex_cloud_dla_short_link_route_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The par2 suffix means two placeholders. {0} is the published prefix and {1} the address
        // it forwards to, and the same slug is appended to each. The angle brackets around slug
        // are literal text; the summary shows them HTML-escaped only because it is an XML comment.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dla_short_link_route_par2", "A short link is published as {0}<slug>. That address forwards to {1}<slug>, which sends the visitor to the target of the short link below.");
    }

    /// <summary>
    /// There are too many rows to remove at once; narrow the search or the filters. (fenladex.cloud.dla.select_all.too_many).
    /// </summary>
    public static string fenladex_cloud_dla_select_all_too_many(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is shown when select-all in the download administration covers more rows than one
        // removal allows. The text asks the user to narrow the search rather than giving a number,
        // so it stays valid if the limit changes.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dla_select_all_too_many", "There are too many rows to remove at once; narrow the search or the filters.");
    }

    /// <summary>
    /// Screenshots and videos on the page of the application in the app store, uploaded as files. (fenladex.cloud.appstore.media_upload.tip).
    /// </summary>
    public static string fenladex_cloud_appstore_media_upload_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_media_upload_tip", "Screenshots and videos on the page of the application in the app store, uploaded as files.");
    }

    /// <summary>
    /// Screenshots: {0}; videos: {1} (fenladex.cloud.appstore.summary.media_counts.par2).
    /// </summary>
    public static string fenladex_cloud_appstore_summary_media_counts_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Two placeholders hold counts: {0} for screenshots and {1} for videos. The order matters,
        // because the caller passes the values by position.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_summary_media_counts_par2", "Screenshots: {0}; videos: {1}");
    }

    /// <summary>
    /// A translation has the unknown field &apos;{0}&apos;. (fenladex.cloud.appstore.translation.field_unknown.par1).
    /// </summary>
    public static string fenladex_cloud_appstore_translation_field_unknown_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // {0} is the field name, shown between single quotes. The summary writes them as &apos;
        // only because of XML escaping.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_translation_field_unknown_par1", "A translation has the unknown field '{0}'.");
    }

    /// <summary>
    /// This application has no data to work on yet and can not be installed. Please contact its publisher. (fenladex.cloud.appstore.install.data_missing).
    /// </summary>
    public static string fenladex_cloud_appstore_install_data_missing(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is shown to someone installing the application. The matching text for the reviewer
        // is at line 353, and the two describe the same condition: no requirement in the current
        // release and no app database.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_install_data_missing", "This application has no data to work on yet and can not be installed. Please contact its publisher.");
    }

    /// <summary>
    /// An application without data to work on can not be approved: it needs a requirement in its current release or an app database. Reject it and tell the publisher. (fenladex.cloud.appstore.review.data_missing).
    /// </summary>
    public static string fenladex_cloud_appstore_review_data_missing(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The approval rule stated here must match the condition the review code checks. The same
        // two data sources appear at lines 505 and 513, so keep all three in step if the rule
        // changes.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_review_data_missing", "An application without data to work on can not be approved: it needs a requirement in its current release or an app database. Reject it and tell the publisher.");
    }

    /// <summary>
    /// First Release (fenladex.cloud.appstore.date.first_release).
    /// </summary>
    public static string fenladex_cloud_appstore_date_first_release(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_date_first_release", "First Release");
    }

    /// <summary>
    /// The release notes of the current release. They are given per release when making it on the page Releases. (fenladex.cloud.appstore.publication.release_notes.tip).
    /// </summary>
    public static string fenladex_cloud_appstore_publication_release_notes_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_publication_release_notes_tip", "The release notes of the current release. They are given per release when making it on the page Releases.");
    }

    /// <summary>
    /// Connectors (fenladex.cloud.appstore.connectors).
    /// </summary>
    public static string fenladex_cloud_appstore_connectors(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_connectors", "Connectors");
    }

    /// <summary>
    /// All Connectors (fenladex.cloud.appstore.all_connectors).
    /// </summary>
    public static string fenladex_cloud_appstore_all_connectors(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_all_connectors", "All Connectors");
    }

    /// <summary>
    /// The administration you signed in with is already used in Draritix Cloud by another organisation, and an administration can belong to one organisation only. (fenladex.cloud.appstore.environment.taken).
    /// </summary>
    public static string fenladex_cloud_appstore_environment_taken(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_environment_taken", "The administration you signed in with is already used in Draritix Cloud by another organisation, and an administration can belong to one organisation only.");
    }

    /// <summary>
    /// Ask a colleague who manages Draritix Cloud for your company to invite you, then open the application again. (fenladex.cloud.appstore.environment.taken.hint).
    /// </summary>
    public static string fenladex_cloud_appstore_environment_taken_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_environment_taken_hint", "Ask a colleague who manages Draritix Cloud for your company to invite you, then open the application again.");
    }

    /// <summary>
    /// Sign In Again (fenladex.cloud.appstore.sign_in_again).
    /// </summary>
    public static string fenladex_cloud_appstore_sign_in_again(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_sign_in_again", "Sign In Again");
    }

    /// <summary>
    /// A sign-in through a platform makes one connection, within 5 minutes after signing in, and this one is used. (fenladex.cloud.appstore.handoff.used).
    /// </summary>
    public static string fenladex_cloud_appstore_handoff_used(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The five minutes and the single connection are stated as fixed facts in the text. If the
        // handoff window or its single use changes elsewhere, this text must change with it.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_handoff_used", "A sign-in through a platform makes one connection, within 5 minutes after signing in, and this one is used.");
    }

    /// <summary>
    /// Sign out, then open the application again from the store and sign in with the platform. (fenladex.cloud.appstore.handoff.used.hint).
    /// </summary>
    public static string fenladex_cloud_appstore_handoff_used_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is the follow-up to the text above. It tells the user how to get a new handoff
        // after the old one was used.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_handoff_used_hint", "Sign out, then open the application again from the store and sign in with the platform.");
    }

    /// <summary>
    /// Draritix account required (fenladex.cloud.account.required).
    /// </summary>
    public static string fenladex_cloud_account_required(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_account_required", "Draritix account required");
    }

    /// <summary>
    /// You signed in with a platform such as Exact Online. Such a sign-in holds one database: the one of that platform, made with the same platform user when you signed in. A further database, a database of another platform or one with another platform user needs an Draritix account with its own password. (fenladex.cloud.account.required.why).
    /// </summary>
    public static string fenladex_cloud_account_required_why(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This explains why the account upgrade at lines 449 and 457 is needed. A platform sign-in
        // holds one database only, and any further database needs a password account.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_account_required_why", "You signed in with a platform such as Exact Online. Such a sign-in holds one database: the one of that platform, made with the same platform user when you signed in. A further database, a database of another platform or one with another platform user needs an Draritix account with its own password.");
    }

    /// <summary>
    /// Upgrade this account to an Draritix account: it keeps its database and its platform sign-in, and gets its own password. Draritix mails you the link to set it; afterwards you sign in with your e-mail address, password and code. (fenladex.cloud.account.required.how).
    /// </summary>
    public static string fenladex_cloud_account_required_how(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This describes the upgrade flow: the account keeps its database and platform sign-in,
        // and the password is set through a mailed link. The sign-in afterwards needs e-mail
        // address, password and code. The code is the one labelled at line 473.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_account_required_how", "Upgrade this account to an Draritix account: it keeps its database and its platform sign-in, and gets its own password. Draritix mails you the link to set it; afterwards you sign in with your e-mail address, password and code.");
    }

    /// <summary>
    /// Upgrade to Draritix account (fenladex.cloud.account.required.button).
    /// </summary>
    public static string fenladex_cloud_account_required_button(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_account_required_button", "Upgrade to Draritix account");
    }

    /// <summary>
    /// The data containers the application needs, kept on the page Requirements; a release takes them over when it is made. (fenladex.cloud.appstore.publication.requirements.tip).
    /// </summary>
    public static string fenladex_cloud_appstore_publication_requirements_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_publication_requirements_tip", "The data containers the application needs, kept on the page Requirements; a release takes them over when it is made.");
    }

    /// <summary>
    /// Log On Code (fenladex.cloud.log_on_code.label).
    /// </summary>
    public static string fenladex_cloud_log_on_code_label(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_log_on_code_label", "Log On Code");
    }

    /// <summary>
    /// Agree and Choose Connections (fenladex.cloud.appstore.agree_choose_connections).
    /// </summary>
    public static string fenladex_cloud_appstore_agree_choose_connections(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_agree_choose_connections", "Agree and Choose Connections");
    }

    /// <summary>
    /// Agree and Install (fenladex.cloud.appstore.agree_install).
    /// </summary>
    public static string fenladex_cloud_appstore_agree_install(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_agree_install", "Agree and Install");
    }

    /// <summary>
    /// For billing and auditing, Draritix shares with the publisher who uses the application, the details of your organisation for invoicing, and which connections it uses; never passwords or tokens. (fenladex.cloud.appstore.shared_billing_audit).
    /// </summary>
    public static string fenladex_cloud_appstore_shared_billing_audit(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is a legal-style disclosure shown before installing. Translations must keep its
        // scope, including the statement that passwords and tokens are never shared.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_shared_billing_audit", "For billing and auditing, Draritix shares with the publisher who uses the application, the details of your organisation for invoicing, and which connections it uses; never passwords or tokens.");
    }

    /// <summary>
    /// A requirement in the current release, or an app database (fenladex.cloud.appstore.ready.data_source).
    /// </summary>
    public static string fenladex_cloud_appstore_ready_data_source(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_ready_data_source", "A requirement in the current release, or an app database");
    }

    /// <summary>
    /// An application offered to other organisations needs data to work on: a requirement in its current release, or an app database. Add a requirement and make a release, choose an app database, or choose Private. (fenladex.cloud.appstore.data_required).
    /// </summary>
    public static string fenladex_cloud_appstore_data_required(GlobalState owner, ExecutionOptions executionOptions)
    {
        // "Private" names an option the user can pick. It must match the label of that option on
        // the same page, or the advice points to nothing.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_data_required", "An application offered to other organisations needs data to work on: a requirement in its current release, or an app database. Add a requirement and make a release, choose an app database, or choose Private.");
    }

    /// <summary>
    /// Not Submitted (fenladex.cloud.appstore.review.state.none).
    /// </summary>
    public static string fenladex_cloud_appstore_review_state_none(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The four review.state texts label the states none, submitted, approved and rejected.
        // Each maps to its key suffix, not to its wording.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_review_state_none", "Not Submitted");
    }

    /// <summary>
    /// Waiting for Review (fenladex.cloud.appstore.review.state.submitted).
    /// </summary>
    public static string fenladex_cloud_appstore_review_state_submitted(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_review_state_submitted", "Waiting for Review");
    }

    /// <summary>
    /// Approved (fenladex.cloud.appstore.review.state.approved).
    /// </summary>
    public static string fenladex_cloud_appstore_review_state_approved(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_review_state_approved", "Approved");
    }

    /// <summary>
    /// Rejected (fenladex.cloud.appstore.review.state.rejected).
    /// </summary>
    public static string fenladex_cloud_appstore_review_state_rejected(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_review_state_rejected", "Rejected");
    }

    /// <summary>
    /// Remove These Connections? (fenladex.cloud.appstore.remove_set.title).
    /// </summary>
    public static string fenladex_cloud_appstore_remove_set_title(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_remove_set_title", "Remove These Connections?");
    }

    /// <summary>
    /// {0} no longer opens with these connections. The connections themselves and your databases stay. (fenladex.cloud.appstore.remove_set.body.par1).
    /// </summary>
    public static string fenladex_cloud_appstore_remove_set_body_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // {0} is the application name, placed at the start of the sentence. Translations may move
        // it but must keep it.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_remove_set_body_par1", "{0} no longer opens with these connections. The connections themselves and your databases stay.");
    }

    /// <summary>
    /// Notubiz (fenladex.cloud.notubiz).
    /// </summary>
    public static string fenladex_cloud_notubiz(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_notubiz", "Notubiz");
    }

    /// <summary>
    /// IP Address Blocks (fenladex.cloud.ip_address_blocks).
    /// </summary>
    public static string fenladex_cloud_ip_address_blocks(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_ip_address_blocks", "IP Address Blocks");
    }

    /// <summary>
    /// Audit Events (fenladex.audit.events).
    /// </summary>
    public static string fenladex_audit_events(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_audit_events", "Audit Events");
    }

    /// <summary>
    /// Versions (fenladex.versions).
    /// </summary>
    public static string fenladex_versions(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_versions", "Versions");
    }

    /// <summary>
    /// Outbound Mail (fenladex.cloud.outbound_mail).
    /// </summary>
    public static string fenladex_cloud_outbound_mail(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_outbound_mail", "Outbound Mail");
    }

    /// <summary>
    /// View the templates of the mails that Draritix Cloud sends, with a preview. (fenladex.cloud.dashboard.mail_templates.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_mail_templates_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_mail_templates_description", "View the templates of the mails that Draritix Cloud sends, with a preview.");
    }

    /// <summary>
    /// View the sessions of Draritix products per module, version, agreement and organisation, with their errors. (fenladex.cloud.dashboard.application_sessions.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_application_sessions_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_application_sessions_description", "View the sessions of Draritix products per module, version, agreement and organisation, with their errors.");
    }

    /// <summary>
    /// View the Draritix installations (DRARETRO) and refuse their use. (fenladex.cloud.dashboard.installations.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_installations_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_installations_description", "View the Draritix installations (DRARETRO) and refuse their use.");
    }

    /// <summary>
    /// View the Draritix users (IUID) and refuse their use. (fenladex.cloud.dashboard.draritix_users.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_draritix_users_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_draritix_users_description", "View the Draritix users (IUID) and refuse their use.");
    }

    /// <summary>
    /// View the outcomes of the validation of IP addresses. (fenladex.cloud.dashboard.ip_validations.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_ip_validations_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_ip_validations_description", "View the outcomes of the validation of IP addresses.");
    }

    /// <summary>
    /// View the addresses that attack prevention blocked on a server until the end of their block. (fenladex.cloud.dashboard.ip_address_blocks.description).
    /// </summary>
    public static string fenladex_cloud_dashboard_ip_address_blocks_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_dashboard_ip_address_blocks_description", "View the addresses that attack prevention blocked on a server until the end of their block.");
    }

    /// <summary>
    /// IP Address Block {0} (fenladex.cloud.ip_address_block.par1).
    /// </summary>
    public static string fenladex_cloud_ip_address_block_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // {0} identifies the block being shown, filled in by the caller.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_ip_address_block_par1", "IP Address Block {0}");
    }

    /// <summary>
    /// Addresses that attack prevention on a server blocked and reported to Draritix Customer Service, which passes them to every server until their end. A block cannot be ended early here: a server keeps a block it received until its end. (fenladex.cloud.ip_address_blocks.hint).
    /// </summary>
    public static string fenladex_cloud_ip_address_blocks_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This states that a block cannot be ended early from this page. Servers keep a received
        // block until its end, so the page offers no removal.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_ip_address_blocks_hint", "Addresses that attack prevention on a server blocked and reported to Draritix Customer Service, which passes them to every server until their end. A block cannot be ended early here: a server keeps a block it received until its end.");
    }

    /// <summary>
    /// Blocked Until (UTC) (fenladex.cloud.blocked_until_utc).
    /// </summary>
    public static string fenladex_cloud_blocked_until_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Times in this column are in UTC, as the label says. The values shown must not be
        // converted to local time, or the label becomes false.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_blocked_until_utc", "Blocked Until (UTC)");
    }

    /// <summary>
    /// Reported By (fenladex.cloud.reported_by).
    /// </summary>
    public static string fenladex_cloud_reported_by(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_reported_by", "Reported By");
    }

    /// <summary>
    /// blocked, block, attack, attack prevention, DDoS, refused, firewall (fenladex.cloud.menu.search.synonyms.ip_address_blocks).
    /// </summary>
    public static string fenladex_cloud_menu_search_synonyms_ip_address_blocks(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is a comma-separated list of search terms for the menu, not a sentence.
        // Translations should keep the commas as separators and may add local terms. Acronyms such
        // as DDoS can stay as they are.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_ip_address_blocks", "blocked, block, attack, attack prevention, DDoS, refused, firewall");
    }

    /// <summary>
    /// Modules run on the application host, which is not configured here. (fenladex.cloud.ast266.msg).
    /// </summary>
    public static string fenladex_cloud_ast266_msg(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key suffix is an opaque identifier. Keep it as it stands when referring to this
        // text.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_ast266_msg", "Modules run on the application host, which is not configured here.");
    }

    /// <summary>
    /// Log-on State (fenladex.cloud.logon_state).
    /// </summary>
    public static string fenladex_cloud_logon_state(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_logon_state", "Log-on State");
    }

    /// <summary>
    /// Authenticated (fenladex.cloud.logon_state.authenticated).
    /// </summary>
    public static string fenladex_cloud_logon_state_authenticated(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is the value shown under the Log-on State label from line 705.
        return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_logon_state_authenticated", "Authenticated");
    }
}
