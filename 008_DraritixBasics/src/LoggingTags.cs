/*
 * Holds a fixed set of shared, preset tag arrays, each exposed as a static field so the same array
 * instance is reused everywhere. Most carry one label, while a few pair a general label with a
 * more specific one.
 */
namespace Draritix.Basics;

/// <summary>
/// Readonly fixes only each field's reference, so a write to an element would be seen by every user
/// of that array.
/// </summary>
public static class LoggingTags
{
  public static readonly string[] CentralizedMonitoringTags = ["CentralizedMonitoring"];
  public static readonly string[] HttpRequestFiltering = ["HttpRequestFiltering"];
  public static readonly string[] DataGuardTags = ["DataGuard"];
  public static readonly string[] DataReplicatorTags = ["DataReplicator"];
  public static readonly string[] BillingTags = ["Billing"];
  public static readonly string[] UserTipTags = ["UserTip"];
  public static readonly string[] SecurityIncidentTags = ["SecurityIncident"];
  public static readonly string[] UniversalSqlTags = ["UniversalSQL"];
  public static readonly string[] OneExactIdentityTags = ["OneExactIdentity"];
  public static readonly string[] KeychainTags = ["Keychain"];
  public static readonly string[] EmailTags = ["Email"];
  public static readonly string[] DependencyInjectionTags = ["DependencyInjection"];
  public static readonly string[] OAuthTags = ["OAuth"];
  public static readonly string[] ExceptionHandlingTags = ["ExceptionHandling"];
  public static readonly string[] LoggerTags = ["Logging"];
  public static readonly string[] DaemonTags = ["Daemon"];
  public static readonly string[] UniversalSqlServerTags = ["UniversalSqlServer"];
  public static readonly string[] McpServerTags = ["McpServer"];
  public static readonly string[] CredentialsServerTags = ["CredentialsServer"];
  public static readonly string[] MessagingTags = ["Messaging"];
  public static readonly string[] Threading = ["Threading"];
  public static readonly string[] AwsLoggerTags = ["Logging", "AWSCloudWatch"];
  /// <summary>
  /// Its first element matches EmailTags' value, then adds "AWSSES".
  /// </summary>
  public static readonly string[] AwsSesTags = ["Email", "AWSSES"];
  public static readonly string[] UserCheckTags = ["UserCheck"];
  public static readonly string[] StopForumSpamTags = ["StopForumSpam"];
  public static readonly string[] CrispTags = ["Crisp"];
  public static readonly string[] AnsiSqlTags = ["AnsiSql"];
  public static readonly string[] BrevoTags = ["Brevo"];
  public static readonly string[] MaxMindTags = ["MaxMind"];
  public static readonly string[] DiscourseTags = ["Discourse"];
  public static readonly string[] ForgejoTags = ["Forgejo"];
  public static readonly string[] PayPalTags = ["PayPal"];
  public static readonly string[] ActiveCampaignTags = ["ActiveCampaign"];
  /// <summary>
  /// The value is "JIRA" in capitals, unlike the field's casing.
  /// </summary>
  public static readonly string[] JiraTags = ["JIRA"];
  public static readonly string[] MicrosoftMarketplaceTags = ["MicrosoftMarketplace"];
  public static readonly string[] ElasticApmTags = ["Logging", "ElasticAPM"];
  public static readonly string[] TracingTags = ["Logging", "Tracing"];
  public static readonly string[] CustomerServiceLoggerTags = ["Logging", "Customer Service"];
  public static readonly string[] I18n = ["I18N"];
  public static readonly string[] RateLimiter = ["Rate limiter"];
  public static readonly string[] License = ["License"];
  public static readonly string[] AuditTags = ["Audit"];
  public static readonly string[] UserGeneratedTags = ["User"];
  public static readonly string[] Apps = ["Apps"];
  public static readonly string[] Heartbeat = ["Heartbeat"];
  /// <summary>
  /// Holds an empty array rather than a null reference, so using it gives zero tags.
  /// </summary>
  public static readonly string[] Null = [];
}
