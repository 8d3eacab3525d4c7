using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Normalized subscription signup source details for product analytics.
/// </summary>
public sealed class SignUpAttribution
{
  /// <summary>
  /// Query parameter for the chosen paid subscription plan.
  /// </summary>
  public const string QUERY_PARAMETER_PLAN = "plan";

  /// <summary>
  /// Query parameter for the visitor intent before authentication.
  /// </summary>
  public const string QUERY_PARAMETER_INTEREST = "interest";

  /// <summary>
  /// Query parameter for a first-party referral source.
  /// </summary>
  public const string QUERY_PARAMETER_VIA = "via";

  /// <summary>
  /// Query parameter for campaign attribution.
  /// </summary>
  public const string QUERY_PARAMETER_UTM_CAMPAIGN = "utm_campaign";

  /// <summary>
  /// Query parameter for traffic source attribution.
  /// </summary>
  public const string QUERY_PARAMETER_UTM_SOURCE = "utm_source";

  /// <summary>
  /// Query parameter for traffic medium attribution.
  /// </summary>
  public const string QUERY_PARAMETER_UTM_MEDIUM = "utm_medium";

  /// <summary>
  /// Query parameter for campaign term attribution.
  /// </summary>
  public const string QUERY_PARAMETER_UTM_TERM = "utm_term";

  /// <summary>
  /// Query parameter for create-stack automation identifier.
  /// </summary>
  public const string QUERY_PARAMETER_UTM_CONTENT = "utm_content";

  /// <summary>
  /// Canonical source for first-party links.
  /// </summary>
  public const string INTERNAL_SOURCE = "draritixcloud";

  /// <summary>
  /// Canonical medium for first-party links.
  /// </summary>
  public const string INTERNAL_MEDIUM = "site";

  /// <summary>
  /// Temporary signup success key for the subscription plan.
  /// </summary>
  public const string SIGN_UP_SUCCESS_TEMP_DATA_KEY = "Funnel.SignUpSuccess.Plan";

  /// <summary>
  /// Display value when no subscription plan is provided.
  /// </summary>
  public const string UNKNOWN_PLAN = "unknown";

  /// <summary>
  /// Campaign identifier.
  /// </summary>
  public string Campaign { get; }

  /// <summary>
  /// Traffic source.
  /// </summary>
  public string Source { get; }

  /// <summary>
  /// Traffic medium.
  /// </summary>
  public string Medium { get; }

  /// <summary>
  /// Campaign term.
  /// </summary>
  public string Term { get; }

  /// <summary>
  /// Campaign content or create-stack automation identifier.
  /// </summary>
  public string Content { get; }

  /// <summary>
  /// Instances are built only through Resolve, so every property is already trimmed or null.
  /// </summary>
  private SignUpAttribution(string campaign, string source, string medium, string term, string content)
  {
    Campaign = campaign;
    Source = source;
    Medium = medium;
    Term = term;
    Content = content;
  }

  /// <summary>
  /// Resolves attribution from external UTMs and internal query parameters.
  /// </summary>
  /// <param name="utmCampaign">External campaign.</param>
  /// <param name="utmSource">External traffic source.</param>
  /// <param name="utmMedium">External traffic medium.</param>
  /// <param name="utmTerm">External campaign term.</param>
  /// <param name="utmContent">External campaign content.</param>
  /// <param name="plan">Internal subscription plan intent.</param>
  /// <param name="interest">Internal sign-up intent.</param>
  /// <param name="via">Internal referral source.</param>
  /// <returns>Normalized source attribution.</returns>
  public static SignUpAttribution Resolve(
    string? utmCampaign,
    string? utmSource,
    string? utmMedium,
    string? utmTerm,
    string? utmContent,
    string? plan,
    string? interest,
    string? via
  )
  {
    // Blank and whitespace-only values become null so the fallbacks below treat them as absent.
    utmCampaign = Normalize(utmCampaign);
    utmSource = Normalize(utmSource);
    utmMedium = Normalize(utmMedium);
    utmTerm = Normalize(utmTerm);
    utmContent = Normalize(utmContent);
    plan = Normalize(plan);
    interest = Normalize(interest);
    via = Normalize(via);

    // Any internal parameter marks the visit as a first-party link, which supplies a default
    // source and medium.
    var hasInternalAttribution = plan != null || interest != null || via != null;

    // External UTM values always win over internal ones. For example, plan=pro and via=docs with
    // no UTMs give campaign pro, source docs and medium site; with only interest=free-account,
    // source falls back to draritixcloud and term becomes free-account. With no input at all every
    // property stays null.
    return new SignUpAttribution(
      utmCampaign ?? plan,
      utmSource ?? via ?? (hasInternalAttribution ? INTERNAL_SOURCE : null),
      utmMedium ?? (hasInternalAttribution ? INTERNAL_MEDIUM : null),
      utmTerm ?? interest,
      utmContent
    );
  }

  /// <summary>
  /// Adds query values used by internal sign-up links.
  /// </summary>
  /// <param name="routeValues">Route value dictionary to extend.</param>
  /// <param name="request">Current request; UTMs are copied when present.</param>
  /// <param name="plan">Subscription plan intent.</param>
  /// <param name="interest">Sign-up intent such as free-account.</param>
  public static void AddInternalLinkRouteValues(RouteValueDictionary routeValues, HttpRequest request, string? plan = null, string? interest = null)
  {
    // Request may be null, but route values must exist because they are written to.
    if (routeValues == null)
    {
      throw new ArgumentNullException(nameof(routeValues));
    }

    plan = Normalize(plan);
    interest = Normalize(interest);

    // Absent values are skipped, so existing entries in the dictionary are left untouched.
    if (plan != null)
    {
      routeValues[QUERY_PARAMETER_PLAN] = plan;
    }

    if (interest != null)
    {
      routeValues[QUERY_PARAMETER_INTEREST] = interest;
    }

    if (request != null)
    {
      // Incoming UTMs are carried into internal links so the external attribution survives the
      // extra hop; copied values overwrite entries of the same name.
      foreach (var parameterName in UTM_QUERY_PARAMETER_NAMES)
      {
        // A missing query key gives an empty StringValues, which converts to null and is skipped;
        // several values for one key are joined with commas before trimming.
        var parameterValue = Normalize(request.Query[parameterName]);
        if (parameterValue != null)
        {
          routeValues[parameterName] = parameterValue;
        }
      }
    }
  }

  /// <summary>
  /// Order only sets the order in which keys are added to the route values.
  /// </summary>
  private static readonly string[] UTM_QUERY_PARAMETER_NAMES =
  {
    QUERY_PARAMETER_UTM_SOURCE,
    QUERY_PARAMETER_UTM_MEDIUM,
    QUERY_PARAMETER_UTM_CAMPAIGN,
    QUERY_PARAMETER_UTM_TERM,
    QUERY_PARAMETER_UTM_CONTENT
  };

  private static string? Normalize(string? value)
  {
    // Trimming keeps values that differ only by surrounding spaces from counting as distinct
    // sources.
    return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
  }
}
