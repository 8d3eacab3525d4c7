using System.Collections.Generic;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// A rule that rewrites a SQL statement received from a client with a regular expression before it
/// is executed; the rules run in the order of their sorting order, and each names the rule to go
/// on with after a match or a non-match.
/// </summary>
public class QueryRewriteRule
{
  /// <summary>
  /// Code other rules name to jump to this rule.
  /// </summary>
  public string Code { get; set; }

  public bool IsEnabled { get; set; } = true;

  /// <summary>
  /// Position among the rules, compared as text.
  /// </summary>
  public string SortingOrder { get; set; }

  public string RegexPattern { get; set; }

  public string Replacement { get; set; }

  public bool IgnoreCase { get; set; }

  public bool Multiline { get; set; }

  public bool Singleline { get; set; }

  public bool IgnorePatternWhitespace { get; set; }

  /// <summary>
  /// Occurrences replaced at most; -1 replaces every one.
  /// </summary>
  public int MaximumApplications { get; set; } = -1;

  /// <summary>
  /// Code of the rule to go on with after a match; none goes on with the next rule.
  /// </summary>
  public string NextCodeOnMatch { get; set; }

  /// <summary>
  /// Code of the rule to go on with after a non-match; none goes on with the next rule.
  /// </summary>
  public string NextCodeOnNoMatch { get; set; }

  /// <summary>
  /// Stop rewriting after a match.
  /// </summary>
  public bool ExitSuccess { get; set; }

  /// <summary>
  /// Refuse the statement after a match, with ExitErrorMessage.
  /// </summary>
  public bool ExitError { get; set; }

  public string ExitErrorMessage { get; set; }
}

/// <summary>
/// The query rewrite rules of the server.
/// </summary>
public class QueryRewriteRules : List<QueryRewriteRule>
{
  public QueryRewriteRules()
  {
  }

  public QueryRewriteRules(IEnumerable<QueryRewriteRule> rules)
    : base(rules)
  {
  }
}
