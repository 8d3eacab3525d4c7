/*
 * Describes how a filter on one column maps onto a table function's parameters: as a from/to
 * range, a single equality parameter, an equality parameter limited to a closed set of values, or
 * a value-plus-operator pair. Static factories fill only the parameter names their mapping uses
 * and leave the rest null. For the closed-domain form, TryDetermineFanOutValues checks an Equals
 * or In filter and returns the domain values it names, so the caller can issue one request per
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.Data.Providers.VismaNet
{
  public class VismaNetFilterToTableFunctionParameter : SimpleFilterToTableFunctionParameter
  {
    /// <summary>
    /// Upper bound on how many values TryDetermineFanOutValues will return; a filter naming more
    /// domain values than this yields false instead of a fan-out.
    /// </summary>
    public const int MAX_FAN_OUT_REQUESTS = 16;

    private readonly string _equalityParameterName;

    private readonly string _conditionValueParameterName;

    private readonly string _conditionOperatorParameterName;

    /// <summary>
    /// Null for every factory except ForEqualityWithClosedDomain; a null or empty domain makes
    /// TryDetermineFanOutValues return false.
    /// </summary>
    readonly string[] _closedDomain;

    /// <summary>
    /// Private, so instances come only from the factories below, which each set one group of
    /// parameter names.
    /// </summary>
    private VismaNetFilterToTableFunctionParameter(string sourceColumnName, string fromParameterName, string toParameterName, string equalityParameterName, string conditionValueParameterName, string conditionOperatorParameterName, string documentation, string[] closedDomain = default)
      : base(sourceColumnName, fromParameterName, toParameterName, documentation)
    {
      _equalityParameterName = equalityParameterName;
      _conditionValueParameterName = conditionValueParameterName;
      _conditionOperatorParameterName = conditionOperatorParameterName;
      _closedDomain = closedDomain;
    }

    public static VismaNetFilterToTableFunctionParameter ForRange(string sourceColumnName, string fromParameterName, string toParameterName = default, string documentation = default)
    {
      return new VismaNetFilterToTableFunctionParameter(sourceColumnName, fromParameterName, toParameterName, default, default, default, documentation);
    }

    public static VismaNetFilterToTableFunctionParameter ForEquality(string sourceColumnName, string equalityParameterName, string documentation = default)
    {
      return new VismaNetFilterToTableFunctionParameter(sourceColumnName, default, default, equalityParameterName, default, default, documentation);
    }

    /// <summary>
    /// Equality mapping supporting IN expansion over a finite closed domain (e.g. TimeOffset, Type for WorkCovenant).
    /// When the outer filter contains an IN list (or single equality) where every value belongs to the domain,
    /// the query source may fan out one request per value and concatenate results safely.
    /// Disjunctions with mixed or unknown values must NOT use this form — use ForEquality instead.
    /// </summary>
    public static VismaNetFilterToTableFunctionParameter ForEqualityWithClosedDomain(string sourceColumnName, string equalityParameterName, params string[] closedDomain)
    {
      // The documentation text is built from the domain values, so this form takes no separate
      // documentation argument.
      return new VismaNetFilterToTableFunctionParameter(sourceColumnName, default, default, equalityParameterName, default, default, "Available values : " + string.Join(", ", closedDomain) + ".", closedDomain);
    }

    public static VismaNetFilterToTableFunctionParameter ForMulti(string sourceColumnName, string conditionValueParameterName, string conditionOperatorParameterName, string documentation = default)
    {
      return new VismaNetFilterToTableFunctionParameter(sourceColumnName, default, default, default, conditionValueParameterName, conditionOperatorParameterName, documentation);
    }

    public string EqualityParameterName => _equalityParameterName;

    public string ConditionValueParameterName => _conditionValueParameterName;

    public string ConditionOperatorParameterName => _conditionOperatorParameterName;

    public string[] ClosedDomain => _closedDomain;

    /// <summary>
    /// Returns true only when every value the filter compares against matches a domain entry
    /// ignoring case; values then holds the matching domain entries in domain order and with the
    /// domain's spelling. Example: with domain A, B, C and the filter In ["b", "a"], values is A,
    /// B.
    /// </summary>
    public bool TryDetermineFanOutValues(SimpleFilter filter, [NotNullWhen(true)] out string[] values)
    {
      values = null;

      if (filter is null
          || ClosedDomain is null
          || ClosedDomain.Length == 0
          || string.IsNullOrEmpty(EqualityParameterName))
      {
        return false;
      }

      if (filter.CompareOperator != CompareOperator.Equals
          && filter.CompareOperator != CompareOperator.In)
      {
        return false;
      }

      // Collects the values the filter asks for: one per item of an IN list, or the single Equals
      // value.
      var excluded = new List<string>(4);

      // Strings are IEnumerable of char, so they are kept out of this branch; an In filter whose
      // value is a string or is not enumerable goes to the else branch as one value.
      if (filter.CompareOperator == CompareOperator.In
          && filter.Value is IEnumerable exclusionValues
          && filter.Value is not string)
      {
        foreach (var v in exclusionValues)
        {
          string text = v?.ToString();

          // A null item cannot be matched against the domain, so the whole fan-out is refused.
          if (text is null)
          {
            return false;
          }

          excluded.Add(text);
        }
      }
      else
      {
        string v = filter.Value?.ToString();

        if (v is null)
        {
          return false;
        }

        excluded.Add(v);
      }

      // An empty IN list reaches this point with nothing to request.
      if (excluded.Count == 0)
      {
        return false;
      }

      foreach (string value in excluded)
      {
        if (!ClosedDomain.Any(c => string.Equals(c, value, StringComparison.OrdinalIgnoreCase)))
        {
          return false;
        }
      }

      // Iterating the domain rather than the requested values keeps domain order, and each domain
      // entry appears at most once however often or in whatever case it was requested.
      string[] candidates = ClosedDomain.Where(c => excluded.Any(e => string.Equals(c, e, StringComparison.OrdinalIgnoreCase))).ToArray();

      // Example: with a 20-value domain and an IN list naming 17 of its values, the count exceeds
      // 16, so no fan-out happens.
      if (candidates.Length == 0 || candidates.Length > MAX_FAN_OUT_REQUESTS)
      {
        return false;
      }

      values = candidates;
      return true;
    }

    /// <summary>
    /// Parameter names that the chosen factory left unset are null and show as empty text in this
    /// string.
    /// </summary>
    public override string AdditionalInformation => $"Equality parameter: {EqualityParameterName}, condition value parameter: {ConditionValueParameterName}, condition operator parameter: {ConditionOperatorParameterName}";
  }
}
