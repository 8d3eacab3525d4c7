using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A row of the administration screen Settings.
/// </summary>
[JsonDocumentation ("A row of the administration screen Settings.", Title = "Settings", AvailableSince="27.1")]
public class SettingModel
{
  /// <summary>
  /// Text for yes in the string-typed settings whose columns end in _flag, such as
  /// AllowAutoUpgrade. Compare against this constant rather than a literal, because the comparison
  /// is case sensitive and "y" does not equal it.
  /// </summary>
  public const string FLAG_YES = "Y";

  /// <summary>
  /// Text for no in those same flags. A flag may also be null, because no value was ever stored, so
  /// do not treat "not FLAG_YES" and FLAG_NO as the same thing.
  /// </summary>
  public const string FLAG_NO = "N";

  /// <summary>
  /// Identifier of the row.
  /// </summary>
  [JsonDocumentation ("Identifier of the row..", AvailableSince="27.1")]
  [JsonProperty ("Id")]
  [JsonPropertyName ("Id")]
  [ObtaRelbaseColumnName("id")]
  public long? Id { get; set; }

  /// <summary>
  /// Allow Automatic Upgrade.
  /// </summary>
  [JsonDocumentation ("Allow Automatic Upgrade.", AvailableSince="27.1")]
  [JsonProperty ("AllowAutoUpgrade")]
  [JsonPropertyName ("AllowAutoUpgrade")]
  [ObtaRelbaseColumnName("allow_auto_upgrade_flag")]
  public string AllowAutoUpgrade { get; set; }

  /// <summary>
  /// Upgrade Automatically Once.
  /// </summary>
  [JsonDocumentation ("Upgrade Automatically Once.", AvailableSince="27.1")]
  [JsonProperty ("AutoUpgradeOnce")]
  [JsonPropertyName ("AutoUpgradeOnce")]
  [ObtaRelbaseColumnName("auto_upgrade_once_flag")]
  public string AutoUpgradeOnce { get; set; }

  /// <summary>
  /// Days Overdue Before Block.
  /// </summary>
  [JsonDocumentation ("Days Overdue Before Block.", AvailableSince="27.1")]
  [JsonProperty ("DayOverdueBlockRegular")]
  [JsonPropertyName ("DayOverdueBlockRegular")]
  [ObtaRelbaseColumnName("day_overdue_block_regular")]
  public long? DayOverdueBlockRegular { get; set; }

  /// <summary>
  /// Credit Limit Before Block.
  /// </summary>
  [JsonDocumentation ("Credit Limit Before Block.", AvailableSince="27.1")]
  [JsonProperty ("CreditLimitBlockRegular")]
  [JsonPropertyName ("CreditLimitBlockRegular")]
  [ObtaRelbaseColumnName("credit_limit_block_regular")]
  public long? CreditLimitBlockRegular { get; set; }

  /// <summary>
  /// Crisp Events From (UTC).
  /// </summary>
  [JsonDocumentation ("Crisp Events From (UTC).", AvailableSince="27.1")]
  [JsonProperty ("DateStartCrispEventsUtc")]
  [JsonPropertyName ("DateStartCrispEventsUtc")]
  [ObtaRelbaseColumnName("date_start_crisp_events")]
  public DateTime? DateStartCrispEventsUtc { get; set; }

  /// <summary>
  /// Last Logging ID of Continuous Job.
  /// </summary>
  [JsonDocumentation ("Last Logging ID of Continuous Job.", AvailableSince="27.1")]
  [JsonProperty ("LastLoggingIdContinuousJob")]
  [JsonPropertyName ("LastLoggingIdContinuousJob")]
  [ObtaRelbaseColumnName("last_lgg_id_handled_continuous_job")]
  public long? LastLoggingIdContinuousJob { get; set; }

  /// <summary>
  /// Last Logging ID of Hourly Job.
  /// </summary>
  [JsonDocumentation ("Last Logging ID of Hourly Job.", AvailableSince="27.1")]
  [JsonProperty ("LastLoggingIdHourlyJob")]
  [JsonPropertyName ("LastLoggingIdHourlyJob")]
  [ObtaRelbaseColumnName("last_lgg_id_handled_hourly_job")]
  public long? LastLoggingIdHourlyJob { get; set; }

  /// <summary>
  /// Last Logging ID of Daily Job.
  /// </summary>
  [JsonDocumentation ("Last Logging ID of Daily Job.", AvailableSince="27.1")]
  [JsonProperty ("LastLoggingIdDailyJob")]
  [JsonPropertyName ("LastLoggingIdDailyJob")]
  [ObtaRelbaseColumnName("last_lgg_id_handled_daily_job")]
  public long? LastLoggingIdDailyJob { get; set; }

  /// <summary>
  /// Last Month Invoiced.
  /// </summary>
  [JsonDocumentation ("Last Month Invoiced.", AvailableSince="27.1")]
  [JsonProperty ("LastMonthlyPeriodInvoiced")]
  [JsonPropertyName ("LastMonthlyPeriodInvoiced")]
  [ObtaRelbaseColumnName("last_monthly_period_invoiced")]
  public long? LastMonthlyPeriodInvoiced { get; set; }

  /// <summary>
  /// Created (UTC).
  /// </summary>
  [JsonDocumentation ("Created (UTC).", AvailableSince="27.1")]
  [JsonProperty ("DateCreatedUtc")]
  [JsonPropertyName ("DateCreatedUtc")]
  [ObtaRelbaseColumnName("date_created")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  /// Modified (UTC).
  /// </summary>
  [JsonDocumentation ("Modified (UTC).", AvailableSince="27.1")]
  [JsonProperty ("DateModifiedUtc")]
  [JsonPropertyName ("DateModifiedUtc")]
  [ObtaRelbaseColumnName("date_modified")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object.
  /// </summary>
  [JsonDocumentation ("Full name of the .NET type of this object.", Example="Draritix.Cloud.Shared.Models.SettingModel", AvailableSince="27.1")]
  [JsonProperty ("MetadataType")]
  [JsonPropertyName ("MetadataType")]
  public string MetadataType { get; } = typeof (SettingModel).FullName;
}
