using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Cloud.Shared
{
	public partial class DefaultCloudTranslations : DefaultTranslations
	{
		/// <summary>
		/// Each accessor in this class returns the text stored under one fixed key in the user's
		/// language. The language and the lookup are left to GetTranslationOfKey, using the owner
		/// and executionOptions it is given. The method name and the key literal are the same text,
		/// so finding either one finds both.
		/// </summary>
		public static string fenladex_cloud_appstore_badge_private(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			// The literal is the lookup key itself. Renaming the method does not rename the key,
			// and editing the literal breaks the link to every stored translation under the old
			// key. Change the stored texts and the literal together, or leave the literal alone.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_badge_private");
		}

		public static string fenladex_cloud_appstore_badge_customers(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_badge_customers");
		}

		public static string fenladex_cloud_appstore_verified_publisher(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_verified_publisher");
		}

		public static string fenladex_cloud_appstore_needs_organisation(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_needs_organisation");
		}

		public static string fenladex_cloud_appstore_connection(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connection");
		}

		public static string fenladex_cloud_appstore_platform(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_platform");
		}

		public static string fenladex_cloud_appstore_why(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_why");
		}

		public static string fenladex_cloud_appstore_yes(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_yes");
		}

		public static string fenladex_cloud_appstore_no(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no");
		}

		public static string fenladex_cloud_appstore_group_application(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_group_application");
		}

		public static string fenladex_cloud_appstore_group_installation(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_group_installation");
		}

		public static string fenladex_cloud_appstore_values_application(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_values_application");
		}

		public static string fenladex_cloud_appstore_values_installation(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_values_installation");
		}

		/// <summary>
		/// The _par1 ending is part of the key, so it must stay in the literal exactly as the
		/// stored texts spell it. This accessor only returns the text; it fills in nothing, so any
		/// values are added by the caller.
		/// </summary>
		public static string fenladex_cloud_appstore_install_for_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_for_par1");
		}

		public static string fenladex_cloud_appstore_install_hint_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_hint_par1");
		}

		public static string fenladex_cloud_appstore_install_ask_superuser(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_ask_superuser");
		}

		public static string fenladex_cloud_appstore_installed_for_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installed_for_par1");
		}

		public static string fenladex_cloud_appstore_data(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data");
		}

		public static string fenladex_cloud_appstore_responsible(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_responsible");
		}

		public static string fenladex_cloud_appstore_responsible_publisher(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_responsible_publisher");
		}

		public static string fenladex_cloud_appstore_view(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_view");
		}

		public static string fenladex_cloud_appstore_install_title_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_title_par1");
		}

		public static string fenladex_cloud_appstore_step_consent_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_step_consent_par1");
		}

		public static string fenladex_cloud_appstore_step_connections_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_step_connections_par1");
		}

		public static string fenladex_cloud_appstore_connections_title_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connections_title_par1");
		}

		public static string fenladex_cloud_appstore_for_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_for_par1");
		}

		public static string fenladex_cloud_appstore_reads_writes(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_reads_writes");
		}

		public static string fenladex_cloud_appstore_agree_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_agree_par1");
		}

		public static string fenladex_cloud_appstore_agree_required(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_agree_required");
		}

		public static string fenladex_cloud_appstore_continue_connections(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_continue_connections");
		}

		public static string fenladex_cloud_appstore_cancel(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_cancel");
		}

		public static string fenladex_cloud_appstore_back(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_back");
		}

		public static string fenladex_cloud_appstore_requirement_required(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirement_required");
		}

		public static string fenladex_cloud_appstore_requirement_optional(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirement_optional");
		}

		public static string fenladex_cloud_appstore_choose_connection_intro(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_choose_connection_intro");
		}

		public static string fenladex_cloud_appstore_no_connection(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_connection");
		}

		public static string fenladex_cloud_appstore_no_connection_detail(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_connection_detail");
		}

		public static string fenladex_cloud_appstore_no_candidates_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_candidates_par1");
		}

		public static string fenladex_cloud_appstore_connect_new(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connect_new");
		}

		public static string fenladex_cloud_appstore_connect_new_detail_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connect_new_detail_par1");
		}

		public static string fenladex_cloud_appstore_connection_shared(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connection_shared");
		}

		public static string fenladex_cloud_appstore_needs_renewal(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_needs_renewal");
		}

		public static string fenladex_cloud_appstore_remove_title_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_title_par1");
		}

		/// <summary>
		/// The _par2 ending is part of the key as well. Dropping or changing it in the literal
		/// points the lookup at a different key.
		/// </summary>
		public static string fenladex_cloud_appstore_remove_body_par2(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_body_par2");
		}

		public static string fenladex_cloud_appstore_remove_agreement(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_agreement");
		}

		public static string fenladex_cloud_appstore_price_unknown(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_price_unknown");
		}
		
		/// <summary>
		/// The mail-template texts follow the same pattern as the appstore texts, but under the
		/// fenladex_cloud_mail prefix. A key moved between groups keeps its full literal.
		/// </summary>
		public static string fenladex_cloud_mail_templates(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_templates");
		}

		public static string fenladex_cloud_mail_template_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_par1");
		}

		public static string fenladex_cloud_mail_template_subject(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_subject");
		}

		public static string fenladex_cloud_mail_template_subject_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_subject_tip");
		}

		public static string fenladex_cloud_mail_template_default_subject(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_default_subject");
		}

		public static string fenladex_cloud_mail_template_unsent(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_unsent");
		}

		public static string fenladex_cloud_mail_template_preview(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_preview");
		}

		public static string fenladex_cloud_mail_template_preview_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_preview_tip");
		}

		public static string fenladex_cloud_mail_template_html_source(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_html_source");
		}

		public static string fenladex_cloud_mail_template_origin(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mail_template_origin");
		}

		/// <summary>
		/// This key has its own prefix, shared with none of the other accessors here. Keep the
		/// literal exactly as it is when grouping or renaming.
		/// </summary>
		public static string fenladex_cloud_draritix_statuspage(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_statuspage");
		}

		/// <summary>
		/// The database_sts accessors come in pairs: a label key and the same key ending in _tip.
		/// Adding or removing one of a pair does not touch the other.
		/// </summary>
		public static string fenladex_cloud_database_sts_url(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_url");
		}

		public static string fenladex_cloud_database_sts_url_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_url_tip");
		}

		public static string fenladex_cloud_database_sts_api_token(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_api_token");
		}

		public static string fenladex_cloud_database_sts_api_token_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_api_token_tip");
		}

		public static string fenladex_cloud_database_sts_tenant(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_tenant");
		}

		public static string fenladex_cloud_database_sts_tenant_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_tenant_tip");
		}

		/// <summary>
		/// The literal keeps wpt exactly as written, and it has no matching _tip accessor in this
		/// class.
		/// </summary>
		public static string fenladex_cloud_database_wpt_api_token(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_wpt_api_token");
		}

		/// <summary>
		/// Unlike the other keys here, this one lacks the cloud segment. Its literal must not be
		/// brought into line with the others.
		/// </summary>
		public static string fenladex_audit_events(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_audit_events");
		}

		public static string fenladex_cloud_account_required(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_account_required");
		}

		public static string fenladex_cloud_account_required_button(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_account_required_button");
		}

		public static string fenladex_cloud_account_required_how(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_account_required_how");
		}

		public static string fenladex_cloud_account_required_why(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_account_required_why");
		}

		/// <summary>
		/// The accessors from here on are listed alphabetically by key. New ones can go in any
		/// order, since each lookup stands alone and nothing depends on where a method sits.
		/// </summary>
		public static string fenladex_cloud_appstore_agree_choose_connections(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_agree_choose_connections");
		}

		public static string fenladex_cloud_appstore_agree_install(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_agree_install");
		}

		public static string fenladex_cloud_appstore_all_connectors(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_all_connectors");
		}

		public static string fenladex_cloud_appstore_banner_file_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_banner_file_tip");
		}

		public static string fenladex_cloud_appstore_connectors(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connectors");
		}

		public static string fenladex_cloud_appstore_data_required(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data_required");
		}

		public static string fenladex_cloud_appstore_date_first_release(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_date_first_release");
		}

		public static string fenladex_cloud_appstore_environment_taken(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_environment_taken");
		}

		public static string fenladex_cloud_appstore_environment_taken_hint(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_environment_taken_hint");
		}

		public static string fenladex_cloud_appstore_handoff_used(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_handoff_used");
		}

		public static string fenladex_cloud_appstore_handoff_used_hint(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_handoff_used_hint");
		}

		public static string fenladex_cloud_appstore_icon_file_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_icon_file_tip");
		}

		public static string fenladex_cloud_appstore_install_data_missing(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_data_missing");
		}

		public static string fenladex_cloud_appstore_logo_file_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_logo_file_tip");
		}

		public static string fenladex_cloud_appstore_media_upload_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_media_upload_tip");
		}

		public static string fenladex_cloud_appstore_publication_release_notes_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publication_release_notes_tip");
		}

		public static string fenladex_cloud_appstore_publication_requirements_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publication_requirements_tip");
		}

		public static string fenladex_cloud_appstore_publish_request_contact_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publish_request_contact_par1");
		}

		public static string fenladex_cloud_appstore_publish_request_intro(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publish_request_intro");
		}

		public static string fenladex_cloud_appstore_ready_data_source(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_ready_data_source");
		}

		public static string fenladex_cloud_appstore_remove_set_body_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_set_body_par1");
		}

		public static string fenladex_cloud_appstore_remove_set_title(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_set_title");
		}

		public static string fenladex_cloud_appstore_review_data_missing(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_review_data_missing");
		}

		public static string fenladex_cloud_appstore_review_state_approved(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_review_state_approved");
		}

		public static string fenladex_cloud_appstore_review_state_none(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_review_state_none");
		}

		public static string fenladex_cloud_appstore_review_state_rejected(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_review_state_rejected");
		}

		public static string fenladex_cloud_appstore_review_state_submitted(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_review_state_submitted");
		}

		/// <summary>
		/// As with every _par1 key, the ending stays in the literal unchanged, and any value is
		/// added by the caller.
		/// </summary>
		public static string fenladex_cloud_appstore_service_database_closed_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_service_database_closed_par1");
		}

		public static string fenladex_cloud_appstore_service_database_other_organisation_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_service_database_other_organisation_par1");
		}

		public static string fenladex_cloud_appstore_shared_billing_audit(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_shared_billing_audit");
		}

		public static string fenladex_cloud_appstore_sign_in_again(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_sign_in_again");
		}

		public static string fenladex_cloud_appstore_submissions(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_submissions");
		}

		/// <summary>
		/// As with every _par2 key, the ending stays in the literal unchanged, and any values are
		/// added by the caller.
		/// </summary>
		public static string fenladex_cloud_appstore_summary_media_counts_par2(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_summary_media_counts_par2");
		}

		public static string fenladex_cloud_appstore_translation_field_unknown_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translation_field_unknown_par1");
		}

		/// <summary>
		/// The key is used exactly as written, digits included. Every accessor here returns
		/// whatever the lookup yields and adds no fallback text of its own.
		/// </summary>
		public static string fenladex_cloud_ast266_msg(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ast266_msg");
		}
	}
}
