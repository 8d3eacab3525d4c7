#nullable enable

namespace Draritix.Basics;

/// <summary>
/// Provides standard traceable activity labels.
/// </summary>
public struct ActivityConstants
{
    /// <summary>
    /// This service name is used when accessing email - BREVO subsystem.
    /// </summary>
    public const string ServiceNameBrevo = "Brevo";

    /// <summary>
    /// This service name is used when accessing email - UserCheck subsystem.
    /// </summary>
    public const string ServiceNameUserCheck = "UserCheck";

    /// <summary>
    /// This service name is used when accessing email - Domain Name Service (DNS) subsystem.
    /// </summary>
    public const string ServiceNameDns = "DNS";

    /// <summary>
    /// This service name is used when accessing email - Stop Forum Spam subsystem.
    /// </summary>
    public const string ServiceNameStopForumSpam = "StopForumSpam";

    /// <summary>
    /// This service name is used when accessing EU's VAT Information Exchange System (VIES).
    /// </summary>
    public const string ServiceNameVies = "VIES";

    /// <summary>
    /// This service name is used when accessing Crypto Licensing.
    /// </summary>
    public const string ServiceNameCryptoLicensing = "CryptoLicensing";

    /// <summary>
    /// This service name is used when accessing Rabobank OmniKassa.
    /// </summary>
    public const string ServiceNameRabobankOmniKassa = "OmniKassa";

    /// <summary>
    /// This service name is used when accessing a mail server with SMTP.
    /// </summary>
    public const string ServiceNameSmtp = "SMTP";

    /// <summary>
    /// This service name is used when accessing ActiveCampaign.
    /// </summary>
    public const string ServiceNameActiveCampaign = "ActiveCampaign";

    /// <summary>
    /// This service name is used when accessing Amazon Web Services CloudWatch.
    /// </summary>
    public const string ServiceNameAwsCloudWatch = "AWS CloudWatch";

    /// <summary>
    /// This service name is used when accessing Amazon Web Services Simple Email Service.
    /// </summary>
    public const string ServiceNameAwsSes = "AWS SES";

    /// <summary>
    /// This service name is used when accessing Amazon Web Services Cognito.
    /// </summary>
    public const string ServiceNameAwsCognito = "AWS Cognito";

    /// <summary>
    /// This service name is used when accessing TeamViewer.
    /// </summary>
    public const string ServiceNameTeamViewer = "TeamViewer";

    /// <summary>
    /// This service name is used when accessing Jira.
    /// </summary>
    public const string ServiceNameJira = "Jira";

    /// <summary>
    /// This service name is used when accessing MaxMind.
    /// </summary>
    public const string ServiceNameMaxMind = "MaxMind";

    /// <summary>
    /// This service name is used when accessing Crisp.
    /// </summary>
    public const string ServiceNameCrisp = "Crisp";

    /// <summary>
    /// This service name is used when accessing Discourse.
    /// </summary>
    public const string ServiceNameDiscourse = "Discourse";

    /// <summary>
    /// This subtype is used when accessing Cognito.
    /// </summary>
    public const string SubtypeAwsCognito = "awscognito";

    /// <summary>
    /// This subtype is used when accessing a database.
    /// </summary>
    public const string SubtypeDatabase = "db";

    /// <summary>
    /// This subtype is used when accessing DNS.
    /// </summary>
    public const string SubtypeDns = "dns";

    /// <summary>
    /// This subtype is used when accessing Discourse.
    /// </summary>
    public const string SubtypeDiscourse = "discourse";

    /// <summary>
    /// This subtype is used when accessing Crisp.
    /// </summary>
    public const string SubtypeCrisp = "crisp";

    /// <summary>
    /// This subtype is used when accessing MaxMind.
    /// </summary>
    public const string SubtypeMaxMind = "maxmind";

    /// <summary>
    /// This subtype is used when accessing Jira.
    /// </summary>
    public const string SubtypeJira = "jira";

    /// <summary>
    /// This subtype is used when accessing TeamViewer.
    /// </summary>
    public const string SubtypeTeamViewer = "teamviewer";

    /// <summary>
    /// This type is used when the initialization takes place.
    /// </summary>
    public const string TypeInitialize = "init";

    /// <summary>
    /// This type is used when the actual authentication occurs, either succesful or not.
    /// </summary>
    public const string TypeAuthentication = "authentication";

    /// <summary>
    /// This type is used when a SQL statement is executed in UniversalSQL.
    /// </summary>
    public const string TypeSqlEngine = "universalsql";

    /// <summary>
    /// This type is used when interacting with the connection manager.
    /// </summary>
    public const string TypeConnectionManager = "connectionmgr";

    /// <summary>
    /// This type is used when testing connectivity.
    /// </summary>
    public const string TypeTest = "test";

    /// <summary>
    /// This type is used when handling a background task.
    /// </summary>
    public const string TypeBackground = "background";

    /// <summary>
    /// This value denotes their is no installed version of a Cognito authentication schema.
    /// </summary>
    public const string VersionDefault = "DEFAULT";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelValidationStatus = "validationstatus";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelClientId = "clientid";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelTdsConnectionId = "tdsconnectionid";

    /// <summary>
    /// This label captures a server name.
    /// </summary>
    public const string LabelTdsServerHostName = "tdsserverhostname";

    /// <summary>
    /// This label captures a database server name.
    /// </summary>
    public const string LabelTdsDatabaseServerName = "tdsdatabaseservername";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelTdsClientId = "tdsclientid";

    /// <summary>
    /// This label captures a client host name.
    /// </summary>
    public const string LabelTdsClientHostname = "tdsclienthostname";

    /// <summary>
    /// This label captures a database name.
    /// </summary>
    public const string LabelTdsDatabase = "tdsdatabase";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelTdsMessageId = "tdsmessageid";

    /// <summary>
    /// This label captures the database name.
    /// </summary>
    public const string LabelDatabaseName = "databasename";

    /// <summary>
    /// This label captures the data container identifier.
    /// </summary>
    public const string LabelDataContainerId = "datacontainerid";

    /// <summary>
    /// This label captures the billing identifier.
    /// </summary>
    public const string LabelBillingId = "billingid";

    /// <summary>
    /// This label captures the billing reference.
    /// </summary>
    public const string LabelBillingReference = "billingreference";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelRequestId = "requestid";

    /// <summary>
    /// This label captures correlation identifiers.
    /// </summary>
    public const string LabelInboundCorrelationIds = "inboundcorrelationids";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelBillingPoolIdentityId = "billingpoolidentityid";

    /// <summary>
    /// This label captures an identifier.
    /// </summary>
    public const string LabelPoolIdentityId = "poolidentityid";

    /// <summary>
    /// This label captures the Draritix Website (IWID) subscription identifier.
    /// </summary>
    public const string LabelIwid = "iwid";

    /// <summary>
    /// This label captures the Draritix Website (IWID) party user identifier.
    /// </summary>
    public const string LabelPartyUid = "partyuid";

    /// <summary>
    /// This label captures an email address.
    /// </summary>
    public const string LabelUserEmailAddress = "useremailaddress";

    /// <summary>
    /// This label captures the name of the database of the caller.
    /// </summary>
    public const string LabelCallerDatabase = "callerdatabase";

    /// <summary>
    /// This label captures the name of the program of the caller.
    /// </summary>
    public const string LabelCallerProgram = "callerprogram";

    /// <summary>
    /// This label captures the internal user identifier.
    /// </summary>
    public const string LabelUserId = "userid";

    /// <summary>
    /// This label captures the URL.
    /// </summary>
    public const string LabelUrl = "url";

    /// <summary>
    /// This label captures the value of the subtype.
    /// </summary>
    public const string LabelSubtype = "subtype";

    /// <summary>
    /// This label captures the value of the type.
    /// </summary>
    public const string LabelType = "type";

    /// <summary>
    /// This label captures the value of the action.
    /// </summary>
    public const string LabelAction = "action";

    /// <summary>
    /// This label captures the name of an implementation of an provider.
    /// </summary>
    public const string LabelProviderName = "provider";

    /// <summary>
    /// This label captures the session identifier.
    /// </summary>
    public const string LabelSessionId = "sessionid";

    /// <summary>
    /// This label captures the name of the activity provider that initiated a call to the provider, if any.
    /// </summary>
    public const string LabelCallingProviderAlias = "callingprovideralias";

    /// <summary>
    /// This label captures the user interface language.
    /// </summary>
    public const string LabelGuiLanguage = "guilanguage";

    /// <summary>
    /// This label captures a SQL-statement.
    /// </summary>
    public const string LabelStatement = "statement";

    /// <summary>
    /// This label captures the stack trace of the caller.
    /// </summary>
    public const string LabelStackTrace = "stacktrace";

    /// <summary>
    /// This label captures a quantity.
    /// </summary>
    public const string LabelQuantity = "quantity";

    /// <summary>
    /// This label captures the name of the database table.
    /// </summary>
    public const string LabelTableName = "table";

    /// <summary>
    /// This label captures the name of the query object.
    /// </summary>
    public const string LabelQueryObject = "query";

    /// <summary>
    /// This label captures the natural key.
    /// </summary>
    public const string LabelNaturalKey = "nk";

    /// <summary>
    /// This label captures the partition code.
    /// </summary>
    public const string LabelPartitionCode = "partition";

    /// <summary>
    /// This label captures the origin of the call.
    /// </summary>
    public const string LabelOrigin = "origin";

    /// <summary>
    /// This label captures the action taken by the Draritix user.
    /// </summary>
    public const string LabelGuiAction = "guiaction";

    /// <summary>
    /// This label captures the IPv6 address from the Draritix user.
    /// </summary>
    public const string LabelGuiExternalIpV6Address = "guiextipv6address";

    /// <summary>
    /// This label captures the IPv6 port from the Draritix user.
    /// </summary>
    public const string LabelGuiExternalIpV6Port = "guiextipv6port";

    /// <summary>
    /// This label captures correlation identifiers to be used by the remote system.
    /// </summary>
    public const string LabelRemoteCorrelationIds = "remotecorrelationids";

    /// <summary>
    /// This label captures Tag or parameter 1.
    /// </summary>
    public const string LabelParameter1 = "parameter1";

    /// <summary>
    /// This label captures Tag or parameter 2.
    /// </summary>
    public const string LabelParameter2 = "parameter2";

    /// <summary>
    /// This label captures Tag or parameter 3.
    /// </summary>
    public const string LabelParameter3 = "parameter3";

    /// <summary>
    /// This label captures Tag or parameter 4.
    /// </summary>
    public const string LabelParameter4 = "parameter4";

    /// <summary>
    /// This label captures Tag or parameter 5.
    /// </summary>
    public const string LabelParameter5 = "parameter5";

    /// <summary>
    /// This label captures Tag or parameter 6.
    /// </summary>
    public const string LabelParameter6 = "parameter6";

    /// <summary>
    /// This label captures Tag or parameter 7.
    /// </summary>
    public const string LabelParameter7 = "parameter7";

    /// <summary>
    /// This label captures Tag or parameter 8.
    /// </summary>
    public const string LabelParameter8 = "parameter8";

    /// <summary>
    /// This label captures Tag or parameter 9.
    /// </summary>
    public const string LabelParameter9 = "parameter9";

    /// <summary>
    /// This label captures Tag or parameter 10.
    /// </summary>
    public const string LabelParameter10 = "parameter10";

    /// <summary>
    /// This subtype is used when accessing a HTTP server.
    /// </summary>
    public const string SubtypeHttp = "http";

    /// <summary>
    /// This subtype is used when accessing a file.
    /// </summary>
    public const string SubtypeFile = "file";

    /// <summary>
    /// This type is used when performing a request.
    /// </summary>
    public const string TypeRequest = "request";
}
