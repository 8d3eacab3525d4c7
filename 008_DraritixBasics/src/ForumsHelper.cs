/*
 * Translates a provider name into its forum tag by looking it up in a fixed, case-sensitive table
 * that is built once and only read afterwards. Names that are null, empty or missing from the
 * table yield null, and the result depends on the name alone.
 */
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics;

[ExcludeFromCodeCoverage]
public static class ForumsHelper
{
  /// <summary>
  /// Keys must stay distinct, because a repeated key in this initializer throws when the type is
  /// first used, making every call fail. Values may repeat: the Exact Online, Loket, Visma Net and
  /// Oracle variants share one tag each. The default comparer is ordinal and case-sensitive, so the
  /// key "JIRA" is not matched by "jira".
  /// </summary>
  private static readonly Dictionary<string, string> ProviderTags = new Dictionary<string, string>
  {
    {"ActiveCampaign", "activecampaign"},
    {"AfasOnline", "afas"},
    {"Confluence", "atlassian-confluence"},
    {"JIRA", "jira"},
    {"JiraServiceDesk", "jira-service-desk"},
    {"Autotask", "autotask"},
    {"CbsNl", "cbs"},
    {"Chargebee", "chargebee"},
    {"CyteMex", "cytemex"},
    {"DataCache", "draritix-data-replicator"},
    {"DataDictionary", "data-dictionary"},
    {"Discourse", "discourse"},
    {"Easyflex", "easyflex"},
    {"ExactOnlineAll", "exact-online"},
    {"ExactOnlineForDraritixBusiness", "exact-online"},
    {"ExactOnlineRest", "exact-online"},
    {"ExactOnline", "exact-online"},
    {"Facebook", "facebook"},
    {"Foxpro", "foxpro"},
    {"Freshdesk", "freshdesk"},
    {"Ftp", "ftp"},
    {"GrippCrm", "gripp-crm"},
    {"IonBiz", "ion-biz"},
    {"Harvest", "harvest"},
    {"Horeko", "horeko"},
    {"DraritixBridgeOnline", "draritix-bridge-online"},
    {"DraritixBusiness", "draritix-business"},
    {"DraritixCloud", "draritix-cloud"},
    {"DraritixControl", "draritix-control"},
    {"Jortt", "jortt"},
    {"Kadaster", "kadaster"},
    {"Knack", "knack"},
    {"Logging", "logging"},
    {"LogiusCor", "logius-cor"},
    {"LoketNlRest", "loket-nl"},
    {"LoketNl", "loket-nl"},
    {"Mail", "mail"},
    {"MailChimp", "mailchimp"},
    {"Mendix", "mendix"},
    {"Excel", "excel"},
    {"Minox", "minox"},
    {"MongoDB", "mongodb"},
    {"SqlServer", "microsoft-sql-server"},
    {"MySql", "mysql"},
    {"NetSuite", "netsuite"},
    {"Nimble", "nimble"},
    {"NmbrsNl", "nmbrs"},
    {"OData", "odata"},
    {"Odbc", "odbc"},
    {"Oracle", "oracle"},
    {"Outlook", "microsoft-outlook"},
    {"Podio", "podio"},
    {"PostgreSql", "postgresql"},
    {"ProActive", "proactive"},
    {"Reeleezee", "reeleezee"},
    {"Robaws", "robaws"},
    {"Roller", "roller"},
    {"Rss20", "rss"},
    {"Salesforce", "salesforce"},
    {"OracleManaged", "oracle"},
    {"Sie", "sie"},
    {"Simplicate", "simplicate"},
    {"SnelStart", "snelstart"},
    {"SwiftMt940Rabo", "swift-mt940"},
    {"Teamleader", "teamleader-focus"},
    {"Orbit", "teamleader-orbit"},
    {"Teradata", "teradata"},
    {"Tixly", "tixly"},
    {"TweedeKamerNl", "tweede-kamer"},
    {"Twinfield", "twinfield"},
    {"AccountView", "visma-accountview"},
    {"VismaEAccounting", "visma-eaccounting"},
    {"VismaNet", "visma-net"},
    {"VismaNetForDraritixBusiness", "visma-net"},
    {"VismaSevera", "visma-severa-project-managen"},
    {"WebService", "draritix-web-service"},
    {"Xas70", "xas"},
    {"YouTrack", "you-track"},
    {"Yuki", "yuki"},
    {"Zendesk", "zendesk"}
  };
  
  /// <summary>
  ///   Returns the Draritix Forums tag for the specified provider.
  /// </summary>
  /// <param name="owner">Owning state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="name">Provider name.</param>
  /// <returns>Draritix Forums tag or <see langword="null" /> when not available.</returns>
  public static string? GetForumsTagForProvider(GlobalState owner, ExecutionOptions executionOptions, string name)
  {
    // This guard is needed because TryGetValue throws on a null key. Empty strings are also turned
    // away here, and both cases go straight to the null result.
    if (!string.IsNullOrEmpty(name))
    {
      // Only an exact match succeeds. For example, "ExactOnlineRest" gives "exact-online", while
      // "exactonlinerest" gives null.
      if (ProviderTags.TryGetValue( name, out var result ))
        return result;
    }

    // Unknown names end up here, so callers must handle null rather than expect an exception.
    return null;
  }
}
