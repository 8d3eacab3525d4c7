using Draritix.Basics;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Default translations for the Draritix software.
/// </summary>
public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
{
    /// <summary>
    /// Known Data Containers
    /// </summary>
    public static string fenladex_cloud_known_data_containers(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Each method here passes a key equal to its own name to the shared lookup. Renaming a
      // method without also changing its key string, or the other way round, makes the two
      // disagree, and the translation tables are keyed by the string, not the method name.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_known_data_containers");
    }

    /// <summary>
    /// Koop: Bekendmakingen Waterschapsbladen
    /// </summary>
    public static string fenladex_cloud_koop_bwb(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The Koop entries that follow are names of publication sources and keep their Dutch wording
      // in the summary. The text shown depends on the translation found for the key, not on this
      // summary.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_bwb");
    }

    /// <summary>
    /// Koop: Nationale Regelgevingsketendatabank
    /// </summary>
    public static string fenladex_cloud_koop_cvdr(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_cvdr");
    }

    /// <summary>
    /// Koop: Europese Richtlijnen
    /// </summary>
    public static string fenladex_cloud_koop_europese_richtlijnen(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_europese_richtlijnen");
    }

    /// <summary>
    /// Koop: Officiële Publicaties
    /// </summary>
    public static string fenladex_cloud_koop_officiele_publicaties(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_officiele_publicaties");
    }

    /// <summary>
    /// Koop: Plooi
    /// </summary>
    public static string fenladex_cloud_koop_plooi(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_plooi");
    }

    /// <summary>
    /// Koop: PUC Open Data
    /// </summary>
    public static string fenladex_cloud_koop_puc_open_data(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_puc_open_data");
    }

    /// <summary>
    /// Koop: Samenwerkende catalogi
    /// </summary>
    public static string fenladex_cloud_koop_samenwerkende_catalogi(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_samenwerkende_catalogi");
    }

    /// <summary>
    /// Koop: SG Digitaal
    /// </summary>
    public static string fenladex_cloud_koop_sg_digitaal(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_sg_digitaal");
    }

    /// <summary>
    /// Koop: Staatsalmanak
    /// </summary>
    public static string fenladex_cloud_koop_staatsalmanak(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_staatsalmanak");
    }

    /// <summary>
    /// Koop: Tuchtrecht
    /// </summary>
    public static string fenladex_cloud_koop_tuchtrecht(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_tuchtrecht");
    }

    /// <summary>
    /// Koop: Verdragenbank
    /// </summary>
    public static string fenladex_cloud_koop_verdragenbank(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_verdragenbank");
    }

    /// <summary>
    /// Koop: Wetgevingskader
    /// </summary>
    public static string fenladex_cloud_koop_wetgevingskader(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_koop_wetgevingskader");
    }

    /// <summary>
    /// Language
    /// </summary>
    public static string fenladex_cloud_language(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_language");
    }

    /// <summary>
    /// Language code
    /// </summary>
    public static string fenladex_cloud_language_code(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_language_code");
    }

    /// <summary>
    /// Language of the interface and reports.
    /// </summary>
    public static string fenladex_cloud_language_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_language_tip");
    }

    /// <summary>
    /// You provided an unknown language code &apos;{0}&apos;.
    /// </summary>
    public static string fenladex_cloud_language_unknown_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text wraps {0} in single quotes (written &apos; in the XML doc), so the caller passes
      // only the raw code. Adding quotes there would double them.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_language_unknown_par1");
    }

    /// <summary>
    /// Last Application
    /// </summary>
    public static string fenladex_cloud_last_application(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_application");
    }

    /// <summary>
    /// Last Application: Name
    /// </summary>
    public static string fenladex_cloud_last_application_name(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_application_name");
    }

    /// <summary>
    /// Last Application: Version
    /// </summary>
    public static string fenladex_cloud_last_application_version(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_application_version");
    }

    /// <summary>
    /// Last Completed Online Payment Date
    /// </summary>
    public static string fenladex_cloud_last_completed_online_payment_date_utc(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // The _utc suffix on this and the other date keys marks the stored value as UTC. The label
      // text itself names no time zone.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_completed_online_payment_date_utc");
    }

    /// <summary>
    /// Last Daily Rate Limit
    /// </summary>
    public static string fenladex_cloud_last_daily_rate_limit(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Label for a rate limit. The matching _tip key that follows gives the tooltip text for this
      // label.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_daily_rate_limit");
    }

    /// <summary>
    /// The daily rate limit configured for this user.
    /// </summary>
    public static string fenladex_cloud_last_daily_rate_limit_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_daily_rate_limit_tip");
    }

    /// <summary>
    /// Last Hour
    /// </summary>
    public static string fenladex_cloud_last_hour(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_hour");
    }

    /// <summary>
    /// Last Hourly Rate Limit
    /// </summary>
    public static string fenladex_cloud_last_hourly_rate_limit(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_hourly_rate_limit");
    }

    /// <summary>
    /// The hourly rate limit configured for this user.
    /// </summary>
    public static string fenladex_cloud_last_hourly_rate_limit_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_hourly_rate_limit_tip");
    }

    /// <summary>
    /// Last {0} hours
    /// </summary>
    public static string fenladex_cloud_last_hours_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text holds {0} for the number of hours, so it reads "Last {0} hours" once formatted.
      // For one hour, fenladex_cloud_last_hour is the separate singular text.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_hours_par1");
    }

    /// <summary>
    /// Last IP Address
    /// </summary>
    public static string fenladex_cloud_last_ip_address(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_ip_address");
    }

    /// <summary>
    /// Last IUID
    /// </summary>
    public static string fenladex_cloud_last_iuid(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Label that uses the abbreviation IUID as it stands.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_iuid");
    }

    /// <summary>
    /// Last Minutely Rate Limit
    /// </summary>
    public static string fenladex_cloud_last_minutely_rate_limit(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_minutely_rate_limit");
    }

    /// <summary>
    /// The rate limit per minute configured for this user.
    /// </summary>
    public static string fenladex_cloud_last_minutely_rate_limit_tip(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_minutely_rate_limit_tip");
    }

    /// <summary>
    /// Last Name
    /// </summary>
    public static string fenladex_cloud_last_name(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_name");
    }

    /// <summary>
    /// The last name of the user that executed an operation.
    /// </summary>
    public static string fenladex_cloud_last_name_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_name_tip");
    }

    /// <summary>
    /// Last NK
    /// </summary>
    public static string fenladex_cloud_last_nk(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Label that uses the abbreviation NK as it stands.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_nk");
    }

    /// <summary>
    /// Last Online Payment Date
    /// </summary>
    public static string fenladex_cloud_last_online_payment_date_utc(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_online_payment_date_utc");
    }

    /// <summary>
    /// Last Online Payment Provider
    /// </summary>
    public static string fenladex_cloud_last_online_payment_provider(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_online_payment_provider");
    }

    /// <summary>
    /// Last Online Payment Status Code
    /// </summary>
    public static string fenladex_cloud_last_online_payment_status_code(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_online_payment_status_code");
    }

    /// <summary>
    /// Last Open Failed Message Code
    /// </summary>
    public static string fenladex_cloud_last_open_failed_message_code(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_open_failed_message_code");
    }

    /// <summary>
    /// The last open failed message code recorded for this username.
    /// </summary>
    public static string fenladex_cloud_last_open_failed_message_code_tip(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // This tooltip ties the code to the username, while the rate-limit tips tie their values to
      // the user.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_open_failed_message_code_tip");
    }

    /// <summary>
    /// Last Open Failed Message Text
    /// </summary>
    public static string fenladex_cloud_last_open_failed_message_text(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_open_failed_message_text");
    }

    /// <summary>
    /// The last open failed message text recorded for this username.
    /// </summary>
    public static string fenladex_cloud_last_open_failed_message_text_tip(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_open_failed_message_text_tip");
    }

    /// <summary>
    /// Last Request Start Date.
    /// </summary>
    public static string fenladex_cloud_last_request_start_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_request_start_utc");
    }

    /// <summary>
    /// Last Row Returned
    /// </summary>
    public static string fenladex_cloud_last_row_returned_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_row_returned_utc");
    }

    /// <summary>
    /// Last Secondly Rate Limit
    /// </summary>
    public static string fenladex_cloud_last_secondly_rate_limit(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_secondly_rate_limit");
    }

    /// <summary>
    /// The rate limit per second configured for this user.
    /// </summary>
    public static string fenladex_cloud_last_secondly_rate_limit_tip(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_secondly_rate_limit_tip");
    }

    /// <summary>
    /// Last Seen Open Date
    /// </summary>
    public static string fenladex_cloud_last_seen_open_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_seen_open_utc");
    }

    /// <summary>
    /// Last Used User Login Code
    /// </summary>
    public static string fenladex_cloud_last_used_user_log_on_code(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // The method and key say log_on while the label says Login. Both names must stay in step
      // with the key string in the translation tables.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_used_user_log_on_code");
    }

    /// <summary>
    /// The last user login code attempt recorded for the current username.
    /// </summary>
    public static string fenladex_cloud_last_used_user_log_on_code_tip(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_used_user_log_on_code_tip");
    }

    /// <summary>
    /// The user is not alowed to log in anymore due to the too much attempts.
    /// </summary>
    public static string fenladex_cloud_lcr001_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Message for the lcr001 code. The code number inside the key ties this text to that result
      // code.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr001_user_message");
    }

    /// <summary>
    /// The provided username or password is wrong.
    /// </summary>
    public static string fenladex_cloud_lcr002_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Message for the lcr002 code. It covers both a wrong username and a wrong password in one
      // text.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr002_user_message");
    }

    /// <summary>
    /// Too much payload (size: {0}).
    /// </summary>
    public static string fenladex_cloud_lcr027_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text holds {0} for the payload size. The caller decides the unit and format of that
      // value, because the text adds none.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr027_user_message_par1");
    }

    /// <summary>
    /// Consider creating a smaller package.
    /// </summary>
    public static string fenladex_cloud_lcr028_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Hint that goes with the lcr028 message that follows. The two keys share the lcr028 code,
      // so renumbering one without the other breaks the pairing.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr028_hint_par1");
    }

    /// <summary>
    /// Size of the payload to upload ({0}) is too large.
    /// </summary>
    public static string fenladex_cloud_lcr028_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text holds {0}, placed inside parentheses, for the size of the payload being uploaded.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr028_user_message_par1");
    }

    /// <summary>
    /// Unknown openId in payload: {0}.
    /// </summary>
    public static string fenladex_cloud_lcr033_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text holds {0} for the openId value found in the payload.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr033_user_message_par1");
    }

    /// <summary>
    /// Known objects ending with {0} were not returned in result, while objects with this mask are allowed.
    /// </summary>
    public static string fenladex_cloud_lcr043_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text holds {0} for the ending mask of the objects, such as a suffix. The rest of the
      // sentence assumes the mask was allowed yet gave no results.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr043_user_message_par1");
    }

    /// <summary>
    /// Please remove the column or enable server functions via {0}.
    /// </summary>
    public static string fenladex_cloud_lcr228_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text holds a {0} placeholder even though the key has no _par1 suffix. The caller must
      // still pass one argument when formatting, or the braces stay in the shown message.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr228_hint");
    }

    /// <summary>
    /// Columns producing unknown value kinds are not supported.
    /// </summary>
    public static string fenladex_cloud_lcr228_msg(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr228_msg");
    }

    /// <summary>
    /// The username provided is blocked.
    /// </summary>
    public static string fenladex_cloud_lcr256_msg(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The lcr256 to lcr341 entries pair a _msg text with a _hint text under the same code
      // number.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr256_msg");
    }

    /// <summary>
    /// Failed to write state produced by client.
    /// </summary>
    public static string fenladex_cloud_lcr257_msg(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr257_msg");
    }

    /// <summary>
    /// If keep, please create a smaller query.
    /// </summary>
    public static string fenladex_cloud_lcr258_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Hint for lcr258. It is shown together with the message about needing several computers.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr258_hint");
    }

    /// <summary>
    /// The query needs {0} computers with each 536870909 (= 2^29 - 3) bytes of workspace.
    /// </summary>
    public static string fenladex_cloud_lcr258_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The text holds one placeholder, {0}, for the number of computers. The fixed size in the
      // text, 536870909 bytes, is 2^29 = 536870912 minus 3. If the workspace size used elsewhere
      // changes, this text and its translations would state a stale figure.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr258_msg_par1");
    }

    /// <summary>
    /// This might indicates a bug in the web front end, if in the chain of execution.
    /// </summary>
    public static string fenladex_cloud_lcr335_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr335_hint");
    }

    /// <summary>
    /// State not serializable by the server.
    /// </summary>
    public static string fenladex_cloud_lcr335_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Despite the _par1 suffix, the summary text holds no placeholder.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr335_msg_par1");
    }

    /// <summary>
    /// This might indicates a bug in the web front end, if in the chain of execution.
    /// </summary>
    public static string fenladex_cloud_lcr336_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The hint text is identical for lcr335 through lcr338, but each code keeps its own key, so
      // the four can be translated apart.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr336_hint");
    }

    /// <summary>
    /// Invalid query state for action.
    /// </summary>
    public static string fenladex_cloud_lcr336_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr336_msg_par1");
    }

    /// <summary>
    /// This might indicates a bug in the web front end, if in the chain of execution.
    /// </summary>
    public static string fenladex_cloud_lcr337_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr337_hint");
    }

    /// <summary>
    /// The QueryId is of invalid format.
    /// </summary>
    public static string fenladex_cloud_lcr337_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr337_msg_par1");
    }

    /// <summary>
    /// This might indicates a bug in the web front end, if in the chain of execution.
    /// </summary>
    public static string fenladex_cloud_lcr338_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr338_hint");
    }

    /// <summary>
    /// The query is not found.
    /// </summary>
    public static string fenladex_cloud_lcr338_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr338_msg_par1");
    }

    /// <summary>
    /// The user agent used is blocked.
    /// </summary>
    public static string fenladex_cloud_lcr339_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr339_hint");
    }

    /// <summary>
    /// The user agent is blocked.
    /// </summary>
    public static string fenladex_cloud_lcr339_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr339_msg_par1");
    }

    /// <summary>
    /// The IP address is blocked.
    /// </summary>
    public static string fenladex_cloud_lcr340_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The hint and message texts are the same for lcr340 and also for lcr341. They still use two
      // keys each.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr340_hint");
    }

    /// <summary>
    /// The IP address is blocked.
    /// </summary>
    public static string fenladex_cloud_lcr340_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr340_msg_par1");
    }

    /// <summary>
    /// The application name is blocked.
    /// </summary>
    public static string fenladex_cloud_lcr341_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr341_hint");
    }

    /// <summary>
    /// The application name is blocked.
    /// </summary>
    public static string fenladex_cloud_lcr341_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lcr341_msg_par1");
    }

    /// <summary>
    /// leave your email address and
    /// </summary>
    public static string fenladex_cloud_leave_your_email_address_message_dot(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // This is a sentence fragment that ends in "and" with no full stop, despite the _dot suffix.
      // It is meant to be joined with other texts, so its translations must fit into the
      // surrounding words.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_leave_your_email_address_message_dot");
    }

    /// <summary>
    /// Legal Form
    /// </summary>
    public static string fenladex_cloud_legal_form(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_legal_form");
    }

    /// <summary>
    /// Wet- en regelgeving
    /// </summary>
    public static string fenladex_cloud_legislation(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The summary is Dutch while most others are English. The displayed text comes from the
      // lookup by key, so the summary does not set the language.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_legislation");
    }

    /// <summary>
    /// Length
    /// </summary>
    public static string fenladex_cloud_length(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_length");
    }

    /// <summary>
    /// less than 4 minutes
    /// </summary>
    public static string fenladex_cloud_less_than_4_minutes(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The figure 4 is fixed in both the key and the text, so a different duration needs a new
      // key.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_less_than_4_minutes");
    }

    /// <summary>
    /// Level
    /// </summary>
    public static string fenladex_cloud_level(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_level");
    }

    /// <summary>
    /// Libre Office
    /// </summary>
    public static string fenladex_cloud_libre_office(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Product name label. It is looked up like any other text, so translations may spell it
      // differently.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_libre_office");
    }

    /// <summary>
    /// BIC
    /// </summary>
    public static string fenladex_cloud_lic_bic(GlobalState owner, ExecutionOptions executionOptions)
    {
      // BIC, IBAN and RSIN are short codes used as labels. Translations normally leave them
      // unchanged.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_bic");
    }

    /// <summary>
    /// The company domiciled in the Netherlands,
    /// </summary>
    public static string fenladex_cloud_lic_company_domiciled_in(GlobalState owner, ExecutionOptions executionOptions)
    {
      // This fragment ends in a comma and continues with the company details printed after it.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_company_domiciled_in");
    }

    /// <summary>
    /// Generated
    /// </summary>
    public static string fenladex_cloud_lic_generated(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_generated");
    }

    /// <summary>
    /// IBAN
    /// </summary>
    public static string fenladex_cloud_lic_iban(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_iban");
    }

    /// <summary>
    /// If you experience difficulties with the installation of the license key, please
    /// </summary>
    public static string fenladex_cloud_lic_if_you_experience_difficulties(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // This fragment ends in "please" and is completed by the text that follows it. The words on
      // both sides must be translated as one sentence.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_if_you_experience_difficulties");
    }

    /// <summary>
    /// Log on to the 'Draritix License Desk'
    /// </summary>
    public static string fenladex_cloud_lic_install_step_1(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Step 1 of 5 of the license key installation. The single quotes around the desk name must
      // match the name given by fenladex_cloud_lic_draritix_license_desk.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_install_step_1");
    }

    /// <summary>
    /// Select "Software License", locate the right version and import the attached key to your knowledge base. This key must be installed on a machine which has access to the output directories of the information providers.
    /// </summary>
    public static string fenladex_cloud_lic_install_step_2(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Step 2 refers to a "Software License" menu entry by its exact label. Translations of this
      // step should keep the label as it appears on the screen.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_install_step_2");
    }

    /// <summary>
    /// Install the software (link in the top-right corner of the 'Draritix License Desk').
    /// </summary>
    public static string fenladex_cloud_lic_install_step_3(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Step 3 refers to a link on the 'Draritix License Desk', the same name used in step 1.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_install_step_3");
    }

    /// <summary>
    /// Apply changes.
    /// </summary>
    public static string fenladex_cloud_lic_install_step_4(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Step 4 comes after installation and before the restart in step 5.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_install_step_4");
    }

    /// <summary>
    /// Restart the software (if you experience any cache problems with the Draritix OData Service Apache process).
    /// </summary>
    public static string fenladex_cloud_lic_install_step_5(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Step 5 applies only when cache problems occur, as the text itself says.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_install_step_5");
    }

    /// <summary>
    /// Draritix License Desk
    /// </summary>
    public static string fenladex_cloud_lic_draritix_license_desk(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Desk name used by itself. Steps 1 and 3 repeat this name inside quotes, so a change here
      // must be made there too.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_draritix_license_desk");
    }

    /// <summary>
    /// License Key for the 'Agreement for the License of Draritix Software' with effective date
    /// </summary>
    public static string fenladex_cloud_lic_license_key_for_agreenment(GlobalState owner, ExecutionOptions executionOptions)
    {
      // This fragment ends in "with effective date", and the date is appended after it by the
      // caller.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_license_key_for_agreenment");
    }

    /// <summary>
    /// Office-based key
    /// </summary>
    public static string fenladex_cloud_lic_office_based_key(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Label for the kind of license key.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_office_based_key");
    }

    /// <summary>
    /// product
    /// </summary>
    public static string fenladex_cloud_lic_product(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_product");
    }

    /// <summary>
    /// RSIN
    /// </summary>
    public static string fenladex_cloud_lic_rsin(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_rsin");
    }

    /// <summary>
    /// Sales
    /// </summary>
    public static string fenladex_cloud_lic_sales(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_sales");
    }

    /// <summary>
    /// Signatory
    /// </summary>
    public static string fenladex_cloud_lic_signatory(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_signatory");
    }

    /// <summary>
    /// Support
    /// </summary>
    public static string fenladex_cloud_lic_support(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_support");
    }

    /// <summary>
    /// The agreement key is
    /// </summary>
    public static string fenladex_cloud_lic_the_agreement_key_is(GlobalState owner, ExecutionOptions executionOptions)
    {
      // This fragment is followed by the key value itself.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_the_agreement_key_is");
    }

    /// <summary>
    /// The license key itself is solely needed on the computer(s) of that specific production department.
    /// </summary>
    public static string fenladex_cloud_lic_the_license_key_is_solely_needed(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // A full sentence that refers to "that specific production department", named in text shown
      // before it.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_the_license_key_is_solely_needed");
    }

    /// <summary>
    /// The software can be downloaded at
    /// </summary>
    public static string fenladex_cloud_lic_the_software_can_be_downloaded(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // This fragment is followed by the download location.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_the_software_can_be_downloaded");
    }

    /// <summary>
    /// The steps to install the license key are as follows
    /// </summary>
    public static string fenladex_cloud_lic_the_steps_to_install_the_license_key(GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // This is the lead-in for the numbered steps from fenladex_cloud_lic_install_step_1 to
      // fenladex_cloud_lic_install_step_5. The steps are meant to be shown in number order.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_the_steps_to_install_the_license_key");
    }

    /// <summary>
    /// To install the key
    /// </summary>
    public static string fenladex_cloud_lic_to_install_the_key(GlobalState owner, ExecutionOptions executionOptions)
    {
      // This lead-in fragment has no closing punctuation and is completed by the text placed after
      // it.
      return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic_to_install_the_key");
    }
}
