using System.Diagnostics;
using Draritix.Basics;
using Draritix.Data;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Class containing the English translations of keys.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{
    /// <summary>
    /// Tooltip of the retry-failed button on the release detail page.
    /// </summary>
    public static string fenladex_cloud_dla_retry_failed_tip( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_retry_failed_tip" );
    }

    /// <summary>
    /// Tooltip of the statistics link in the navigation bar.
    /// </summary>
    public static string fenladex_cloud_dla_downloads_dashboard_tip( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_downloads_dashboard_tip" );
    }

    /// <summary>
    /// Tooltip of the short-link management button on the release detail page.
    /// </summary>
    public static string fenladex_cloud_dla_new_short_link_tip( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_new_short_link_tip" );
    }

    /// <summary>
    /// Tooltip of the save button for an existing or new short-link row.
    /// </summary>
    public static string fenladex_cloud_dla_save_short_link_tip( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_save_short_link_tip" );
    }

    /// <summary>
    /// Tooltip of the delete button for a short-link row.
    /// </summary>
    public static string fenladex_cloud_dla_delete_short_link_tip( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_delete_short_link_tip" );
    }

    /// <summary>
    /// Option label: Remove permanently.
    /// </summary>
    public static string fenladex_cloud_dla_remove_permanently( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_remove_permanently" );
    }

    /// <summary>
    /// Tooltip of the select-all-filtered button in the downloads and activity-log table views.
    /// </summary>
    public static string fenladex_cloud_dla_select_all_filtered( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_select_all_filtered" );
    }

    /// <summary>
    /// Tooltip of the clear-selection button in the downloads and activity-log table views.
    /// </summary>
    public static string fenladex_cloud_dla_clear_selection( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_clear_selection" );
    }

    /// <summary>
    /// Tooltip of the apply-filters button in the downloads and activity-log table views.
    /// </summary>
    public static string fenladex_cloud_dla_apply_filters( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_apply_filters" );
    }

    /// <summary>
    /// Label of the 'Show as table' toggle.
    /// </summary>
    public static string fenladex_cloud_dla_show_as_table( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_show_as_table" );
    }

    /// <summary>
    /// Label of the 'Hide table' toggle.
    /// </summary>
    public static string fenladex_cloud_dla_hide_table( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_hide_table" );
    }

    /// <summary>
    /// Generic close button label.
    /// </summary>
    public static string fenladex_cloud_dla_close( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_close" );
    }

    /// <summary>
    /// Label of the filter-presets collapsible section in the downloads and activity-log views.
    /// </summary>
    public static string fenladex_cloud_dla_presets( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_presets" );
    }

    /// <summary>
    /// Label of the filter form column in the downloads and activity-log views.
    /// </summary>
    public static string fenladex_cloud_dla_filters( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_filters" );
    }

    /// <summary>
    /// Table and filter column label: product.
    /// </summary>
    public static string fenladex_cloud_dla_product( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_product" );
    }

    /// <summary>
    /// Filter column label: product code.
    /// </summary>
    public static string fenladex_cloud_dla_product_code( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_product_code" );
    }

    /// <summary>
    /// Table and filter column label: release line.
    /// </summary>
    public static string fenladex_cloud_dla_line( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_line" );
    }

    /// <summary>
    /// Filter column label: release state.
    /// </summary>
    public static string fenladex_cloud_dla_release_state( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_release_state" );
    }

    /// <summary>
    /// Filter column label: publication status (draft or published).
    /// </summary>
    public static string fenladex_cloud_dla_publication( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_publication" );
    }

    /// <summary>
    /// Filter label for the 'older than' days criterion.
    /// </summary>
    public static string fenladex_cloud_dla_older_than( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_older_than" );
    }

    /// <summary>
    /// Filter label suffix: {0} for older than {0} days (single number).
    /// </summary>
    public static string fenladex_cloud_dla_days_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_days_par1" );
    }

    /// <summary>
    /// Table column label: artefact kind.
    /// </summary>
    public static string fenladex_cloud_dla_kind( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_kind" );
    }

    /// <summary>
    /// Short download mode token for 'File' delivery.
    /// </summary>
    public static string fenladex_cloud_dla_file( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_file" );
    }

    /// <summary>
    /// Short download mode token for 'Image' delivery.
    /// </summary>
    public static string fenladex_cloud_dla_image( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_image" );
    }

    /// <summary>
    /// Short download channel token for beta releases.
    /// </summary>
    public static string fenladex_cloud_dla_beta( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_beta" );
    }

    /// <summary>
    /// Short removal-warning marker for a release that is no longer supported.
    /// </summary>
    public static string fenladex_cloud_dla_no_longer_supported( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_no_longer_supported" );
    }

    /// <summary>
    /// Button label: Select.
    /// </summary>
    public static string fenladex_cloud_dla_select( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_select" );
    }

    /// <summary>
    /// Tooltip suffix: Select row for removal: {0}. Par1: the row description.
    /// </summary>
    public static string fenladex_cloud_dla_select_row_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_select_row_par1" );
    }

    /// <summary>
    /// Source column label for download log rows: filename or tag.
    /// </summary>
    public static string fenladex_cloud_dla_file_or_tag( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_file_or_tag" );
    }

    /// <summary>
    /// Column label: size in megabytes.
    /// </summary>
    public static string fenladex_cloud_dla_size( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_size" );
    }

    /// <summary>
    /// Unit suffix for megabytes.
    /// </summary>
    public static string fenladex_cloud_dla_size_mb( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_size_mb" );
    }

    /// <summary>
    /// Column label: published at.
    /// </summary>
    public static string fenladex_cloud_dla_published( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_published" );
    }

    /// <summary>
    /// Column label: in use (yes or no).
    /// </summary>
    public static string fenladex_cloud_dla_in_use( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_in_use" );
    }

    /// <summary>
    /// Tooltip shown on the tick box of an in-use release row excluded from a mass selection.
    /// </summary>
    public static string fenladex_cloud_dla_in_use_not_selectable( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_in_use_not_selectable" );
    }

    /// <summary>
    /// Notice shown above a select-all/select-all-filtered selection that excluded in-use release rows.
    /// </summary>
    public static string fenladex_cloud_dla_in_use_excluded_notice( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_in_use_excluded_notice" );
    }

    /// <summary>
    /// Selection counter prefix: selected count only (non-beta variant).
    /// </summary>
    public static string fenladex_cloud_dla_selected_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_selected_par1" );
    }

    /// <summary>
    /// Selection summary with three components: {0} selected.
    /// </summary>
    public static string fenladex_cloud_dla_selection_summary_par3( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_selection_summary_par3" );
    }

    /// <summary>
    /// Selection header label.
    /// </summary>
    public static string fenladex_cloud_dla_selection( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_selection" );
    }

    /// <summary>
    /// Column label: image tags.
    /// </summary>
    public static string fenladex_cloud_dla_image_tags( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_image_tags" );
    }

    /// <summary>
    /// Short failed marker in a milestone column.
    /// </summary>
    public static string fenladex_cloud_dla_failed( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_failed" );
    }

    /// <summary>
    /// Column label: confirmed by.
    /// </summary>
    public static string fenladex_cloud_dla_confirmed_by( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_confirmed_by" );
    }

    /// <summary>
    /// Column label: confirmed at of downloads.
    /// </summary>
    public static string fenladex_cloud_dla_confirmed_utc( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_confirmed_utc" );
    }

    /// <summary>
    /// Column label: started at of downloads, of removals or of transfers.
    /// </summary>
    public static string fenladex_cloud_dla_started_utc( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_started_utc" );
    }

    /// <summary>
    /// Column label: completed at of downloads, of removals or of transfers.
    /// </summary>
    public static string fenladex_cloud_dla_completed_utc( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_completed_utc" );
    }

    /// <summary>
    /// Column label: files removed.
    /// </summary>
    public static string fenladex_cloud_dla_files_removed( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_files_removed" );
    }

    /// <summary>
    /// Column label: tags removed.
    /// </summary>
    public static string fenladex_cloud_dla_tags_removed( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_tags_removed" );
    }

    /// <summary>
    /// Column label: space freed.
    /// </summary>
    public static string fenladex_cloud_dla_freed( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_freed" );
    }

    /// <summary>
    /// Column label: progress of bulk transfers or removals in percent.
    /// </summary>
    public static string fenladex_cloud_dla_progress( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_progress" );
    }

    /// <summary>
    /// Note shown above a journal timeline, stating that the most recent entry is shown first.
    /// </summary>
    public static string fenladex_cloud_dla_journal_latest_first( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_journal_latest_first" );
    }

    /// <summary>
    /// Message shown when a journal timeline has no entries.
    /// </summary>
    public static string fenladex_cloud_dla_journal_empty( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_journal_empty" );
    }

    /// <summary>
    /// Column label: message.
    /// </summary>
    public static string fenladex_cloud_dla_message( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_message" );
    }

    /// <summary>
    /// Heading of the short-link management section: 'Short link'.
    /// </summary>
    public static string fenladex_cloud_dla_points_to( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_points_to" );
    }

    /// <summary>
    /// Checkbox label: latest release of product.
    /// </summary>
    public static string fenladex_cloud_dla_latest_production( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_latest_production" );
    }

    /// <summary>
    /// Checkbox label: latest beta version of product.
    /// </summary>
    public static string fenladex_cloud_dla_latest_beta( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_latest_beta" );
    }

    /// <summary>
    /// Label next to the specific-release dropdown in the highlight section.
    /// </summary>
    public static string fenladex_cloud_dla_fixed_release( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_fixed_release" );
    }

    /// <summary>
    /// Label prefix of the Fixed block: Fixed: {0}. Par1: cloud-native image reference.
    /// </summary>
    public static string fenladex_cloud_dla_fixed_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_fixed_par1" );
    }

    /// <summary>
    /// Hint in the short link management section.
    /// </summary>
    public static string fenladex_cloud_dla_no_short_links( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_no_short_links" );
    }

    /// <summary>
    /// Column label: operating system of a build.
    /// </summary>
    public static string fenladex_cloud_dla_operating_system( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_operating_system" );
    }

    /// <summary>
    /// Column label: architecture of a build.
    /// </summary>
    public static string fenladex_cloud_dla_architecture( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_architecture" );
    }

    /// <summary>
    /// Hint label next to the slug input of the short link management section.
    /// </summary>
    public static string fenladex_cloud_dla_slug_hint( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_slug_hint" );
    }

    /// <summary>
    /// Title prefix of the short-link block: leads to product: target
    /// </summary>
    public static string fenladex_cloud_dla_leads_to( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_leads_to" );
    }

    /// <summary>
    /// Target kind label of the short-link management section: product.
    /// </summary>
    public static string fenladex_cloud_dla_target_product( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_target_product" );
    }

    /// <summary>
    /// Target kind label of the short-link management section: external.
    /// </summary>
    public static string fenladex_cloud_dla_target_external( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_target_external" );
    }

    /// <summary>
    /// Label of the external destination input of the short-link management section.
    /// </summary>
    public static string fenladex_cloud_dla_external_address( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_external_address" );
    }

    /// <summary>
    /// Short-link hint shown under the external-destination input of the short-link management section.
    /// </summary>
    public static string fenladex_cloud_dla_external_address_hint( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_external_address_hint" );
    }

    /// <summary>
    /// Title prefix of the short-link block pointing at an external destination.
    /// </summary>
    public static string fenladex_cloud_dla_external_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_external_par1" );
    }

    /// <summary>
    /// Confirmation text when a short link is deleted.
    /// </summary>
    public static string fenladex_cloud_dla_confirm_delete_short_link_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_confirm_delete_short_link_par1" );
    }

    /// <summary>
    /// Column label: source of a download.
    /// </summary>
    public static string fenladex_cloud_dla_source( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_source" );
    }

    /// <summary>
    /// Download source code: session.
    /// </summary>
    public static string fenladex_cloud_dla_source_session( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_source_session" );
    }

    /// <summary>
    /// Download source chip: request log.
    /// </summary>
    public static string fenladex_cloud_dla_source_logging( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_source_logging" );
    }

    /// <summary>
    /// Download source code: download.
    /// </summary>
    public static string fenladex_cloud_dla_source_download( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_source_download" );
    }

    /// <summary>
    /// Column label: installation IUID of a download.
    /// </summary>
    public static string fenladex_cloud_dla_installation_iuid( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_installation_iuid" );
    }

    /// <summary>
    /// Column label: webidentity IWID of a download.
    /// </summary>
    public static string fenladex_cloud_dla_web_identity_iwid( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_web_identity_iwid" );
    }

    /// <summary>
    /// Column label: person of a download.
    /// </summary>
    public static string fenladex_cloud_dla_person( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_person" );
    }

    /// <summary>
    /// Column label: last seen with the registration of an installation or a web identity.
    /// </summary>
    public static string fenladex_cloud_dla_last_seen_utc( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_last_seen_utc" );
    }

    /// <summary>
    /// Flash shown after copying an image reference: {0} is the reference.
    /// </summary>
    public static string fenladex_cloud_dla_copied( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_copied" );
    }

    /// <summary>
    /// Preset option: Internal builds.
    /// </summary>
    public static string fenladex_cloud_dla_preset_internal_builds( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_preset_internal_builds" );
    }

    /// <summary>
    /// Preset option: Failed uploads.
    /// </summary>
    public static string fenladex_cloud_dla_preset_failed_uploads( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_preset_failed_uploads" );
    }

    /// <summary>
    /// Preset option: Beta of prod lines.
    /// </summary>
    public static string fenladex_cloud_dla_preset_beta_of_prod_lines( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_preset_beta_of_prod_lines" );
    }

    /// <summary>
    /// Preset option: Beyond retention period.
    /// </summary>
    public static string fenladex_cloud_dla_preset_beyond_retention( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_preset_beyond_retention" );
    }

    /// <summary>
    /// Preset option: Unsupported lines.
    /// </summary>
    public static string fenladex_cloud_dla_preset_unsupported_lines( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_preset_unsupported_lines" );
    }

    /// <summary>
    /// Preset option: Unregistered cloud IP.
    /// </summary>
    public static string fenladex_cloud_dla_preset_unregistered( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_preset_unregistered" );
    }

    /// <summary>
    /// Confirm prefix: {0} selected release rows. Par1: the selected release count.
    /// </summary>
    public static string fenladex_cloud_dla_confirm_removal_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_confirm_removal_par1" );
    }

    /// <summary>
    /// Confirm suffix.
    /// </summary>
    public static string fenladex_cloud_dla_removal_is_final( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_removal_is_final" );
    }

    /// <summary>
    /// Warning W1: {0} of {0} selected rows are beyond the retention period. Par1: the beyond retention count.
    /// </summary>
    public static string fenladex_cloud_dla_warning_w1_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_warning_w1_par1" );
    }

    /// <summary>
    /// Warning W2: {0} release lines are beta lines of still-supported products. Par1: the unique beta of prod line count.
    /// </summary>
    public static string fenladex_cloud_dla_warning_w2_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_warning_w2_par1" );
    }

    /// <summary>
    /// Warning W3: {0} release lines are no longer supported. Par1: the unique unsupported line count.
    /// </summary>
    public static string fenladex_cloud_dla_warning_w3_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_warning_w3_par1" );
    }

    /// <summary>
    /// Warning W4: {0} release lines lack a full registration for this cloud IP. Par1: the unique unregistered count.
    /// </summary>
    public static string fenladex_cloud_dla_warning_w4_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_warning_w4_par1" );
    }

    /// <summary>
    /// Warning W5: {0} releases with {0} older releases of the same line would be left. Par1: the interim release count of selected releases with at least one older release of the same line. Par2: the remaining release count.
    /// </summary>
    public static string fenladex_cloud_dla_warning_w5_par2( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_warning_w5_par2" );
    }

    /// <summary>
    /// Confirm-step heading before the acknowledgement checkboxes.
    /// </summary>
    public static string fenladex_cloud_dla_confirmation( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_confirmation" );
    }

    /// <summary>
    /// Acknowledgement checkbox label: I acknowledge W{0}. Par1: the warning number.
    /// </summary>
    public static string fenladex_cloud_dla_acknowledge_warning_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_acknowledge_warning_par1" );
    }

    /// <summary>
    /// Artefact kind count suffix: {0} artefacts of one type in the removal list. Par1: the count.
    /// </summary>
    public static string fenladex_cloud_dla_type_count_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_type_count_par1" );
    }

    /// <summary>
    /// A specific month.
    /// </summary>
    public static string fenladex_cloud_dla_month( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_month" );
    }

    /// <summary>
    /// The month that is still in progress.
    /// </summary>
    public static string fenladex_cloud_dla_this_month( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_this_month" );
    }

    /// <summary>
    /// Column label: storage in gigabytes.
    /// </summary>
    public static string fenladex_cloud_dla_storage_gb( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_storage_gb" );
    }

    /// <summary>
    /// Column label: cache hit ratio.
    /// </summary>
    public static string fenladex_cloud_dla_cache_hit_ratio( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_cache_hit_ratio" );
    }

    /// <summary>
    /// Cache hit ratio formatted as a percentage with zero decimals.
    /// </summary>
    public static string fenladex_cloud_dla_cache_hit_ratio_pct( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_cache_hit_ratio_pct" );
    }

    /// <summary>
    /// Column label: downloads per month of the statistics dashboard.
    /// </summary>
    public static string fenladex_cloud_dla_downloads_per_month( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_downloads_per_month" );
    }

    /// <summary>
    /// Object storage half of the storage table.
    /// </summary>
    public static string fenladex_cloud_dla_object_storage( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_object_storage" );
    }

    /// <summary>
    /// Container registry half of the storage table.
    /// </summary>
    public static string fenladex_cloud_dla_container_registry( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_container_registry" );
    }

    /// <summary>
    /// Downloads-by-product table heading (total).
    /// </summary>
    public static string fenladex_cloud_dla_downloads_by_product( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_downloads_by_product" );
    }

    /// <summary>
    /// Downloads-by-product table heading of the in-progress month.
    /// </summary>
    public static string fenladex_cloud_dla_downloads_by_product_this_month( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_downloads_by_product_this_month" );
    }

    /// <summary>
    /// New-releases-per-month table heading.
    /// </summary>
    public static string fenladex_cloud_dla_new_releases_per_month( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_new_releases_per_month" );
    }

    /// <summary>
    /// Column label in the removal dashboard: removable.
    /// </summary>
    public static string fenladex_cloud_dla_removable( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_removable" );
    }

    /// <summary>
    /// Secondary line of the removable cell: breakdown by artefact kind.
    /// </summary>
    public static string fenladex_cloud_dla_removable_detail_par2( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_removable_detail_par2" );
    }

    /// <summary>
    /// Column label and suffix: against.
    /// </summary>
    public static string fenladex_cloud_dla_against_par1( GlobalState owner, ExecutionOptions executionOptions )
    {
        return TranslationsBase.GetTranslationOfKey( owner, executionOptions, "fenladex_cloud_dla_against_par1" );
    }
}
