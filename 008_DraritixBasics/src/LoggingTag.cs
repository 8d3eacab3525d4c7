/*
 * Fixed tag strings for log entries, held as const members of one static class so every caller
 * uses the same text; the class has no state or methods.
 */
namespace Draritix.Basics
{
    public static class LoggingTag
    {
        /// <summary>
        /// The value is User, not the UserGenerated wording of the identifier; the string, not the
        /// name, is what gets compared.
        /// </summary>
        public const string UserGenerated = "User";
        public const string Threading = "Threading";
        public const string Apps = "Apps";
        public const string Heartbeat = "Heartbeat";
        public const string Logging = "Logging";
        public const string Email = "Email";
        public const string DependencyInjection = "DependencyInjection";
        public const string Keychain = "Keychain";
        /// <summary>
        /// UniversalSQL ends in upper-case SQL, while UniversalSqlServer below uses Sql. An ordinal
        /// test therefore finds that UniversalSqlServer does not start with UniversalSQL.
        /// </summary>
        public const string UniversalSql = "UniversalSQL";
        public const string CentralizedMonitoring = "CentralizedMonitoring";
        public const string HttpRequestFiltering = "HttpRequestFiltering";
        public const string DataGuard = "DataGuard";
        public const string UserTip = "UserTip";
        public const string DataReplicator = "DataReplicator";
        public const string Billing = "Billing";
        public const string SecurityIncident = "SecurityIncident";
        public const string OneExactIdentity = "OneExactIdentity";
        public const string OAuth = "OAuth";
        public const string ExceptionHandling = "ExceptionHandling";
        public const string Messaging = "Messaging";
        /// <summary>
        /// AWSCloudWatch, AWSSES, JIRA, ElasticAPM and I18N are written in capitals where the
        /// identifiers use mixed case, and an ordinal comparison needs the casing of the value.
        /// </summary>
        public const string AwsCloudWatch = "AWSCloudWatch";
        public const string AwsSes = "AWSSES";
        public const string Daemon = "Daemon";
        public const string UniversalSqlServer = "UniversalSqlServer";
        public const string McpServer = "McpServer";
        public const string CredentialsServer = "CredentialsServer";
        public const string Brevo = "Brevo";
        public const string AnsiSql = "AnsiSql";
        public const string MaxMind = "MaxMind";
        public const string PayPal = "PayPal";
        public const string Discourse = "Discourse";
        public const string Forgejo = "Forgejo";
        public const string ActiveCampaign = "ActiveCampaign";
        public const string Jira = "JIRA";
        public const string MicrosoftMarketplace = "MicrosoftMarketplace";
        public const string ElasticApm = "ElasticAPM";
        public const string UserCheck = "UserCheck";
        public const string StopForumSpam = "StopForumSpam";
        public const string Crisp = "Crisp";
        /// <summary>
        /// Customer Service and Rate limiter are the only tags with a space, and they differ in the
        /// capitalisation of the second word.
        /// </summary>
        public const string CustomerService = "Customer Service";
        public const string RateLimiter = "Rate limiter";
        /// <summary>
        /// License and Audit repeat the names of LoggingLevel members, but they are plain strings
        /// with no link to that enum. SecurityIncident likewise has no tie to
        /// LoggingLevel.Security.
        /// </summary>
        public const string License = "License";
        public const string Audit = "Audit";
        public const string I18n = "I18N";
        public const string Tracing = "Tracing";
    }
}
