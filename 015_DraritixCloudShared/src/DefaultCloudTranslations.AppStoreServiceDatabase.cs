/*
 * Gives each text key a static accessor. Every accessor hands the caller's GlobalState, the
 * ExecutionOptions and a fixed key literal to GetTranslationOfKey and returns what it gives back.
 * The accessors keep no state and need no call order.
 */
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Cloud.Shared
{
	public partial class DefaultCloudTranslations : DefaultTranslations
	{
		public static string fenladex_cloud_appstore_badge_private(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			// The key is typed out as a literal rather than built with nameof, so renaming this
			// method leaves the looked-up key unchanged.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_badge_private");
		}













		/// <summary>
		/// No argument is taken to fill into the text; the looked-up string is returned as is, with
		/// the par1 suffix kept as part of the key.
		/// </summary>
		public static string fenladex_cloud_appstore_install_for_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install_for_par1");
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











		public static string fenladex_cloud_database_sts_url(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			// Although this key names a database setting, it goes through the same translation
			// lookup as the display texts, so its value comes from translation data.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sts_url");
		}






		public static string fenladex_cloud_database_wpt_api_token(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			// Resolved the same way as the key above, through the translation lookup, not from
			// separate configuration.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_wpt_api_token");
		}









		public static string fenladex_cloud_appstore_banner_file_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_banner_file_tip");
		}








		public static string fenladex_cloud_appstore_icon_file_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_icon_file_tip");
		}


		public static string fenladex_cloud_appstore_logo_file_tip(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_logo_file_tip");
		}














		public static string fenladex_cloud_appstore_service_database_closed_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			// This key and the next share the service_database prefix and differ only in their
			// final part.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_service_database_closed_par1");
		}

		public static string fenladex_cloud_appstore_service_database_other_organisation_par1(
			GlobalState owner,
			ExecutionOptions executionOptions
			)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_service_database_other_organisation_par1");
		}






	}
}
