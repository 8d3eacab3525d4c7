/*
 * Describes one entity request: its resource, action, route and parameters, plus optional table
 * metadata and write actions attached through init-only properties. The constructor fixes the core
 * fields. The init properties are set only in an object initializer, and any left unset stay null.
 * IsScoped and IsCollectionKind are derived from Kind, Target and Source on each read.
 */
using System;
using System.Collections.Generic;

namespace Discretion;

#pragma warning disable 1591

internal sealed class EntityRequestSpec
{
  internal EntityRequestSpec(string resource,
                             string action,
                             string domain,
                             ApiScope kind,
                             string route,
                             string target,
                             bool isPaged,
                             string historyProperty,
                             (string, string, string)[] parameters,
                             string[] queryParameters,
                             string query,
                             string template)
  {
    Resource        = resource;
    Action          = action;
    Domain          = domain;
    Kind            = kind;
    Route           = route;
    Target          = target;
    IsPaged         = isPaged;
    HistoryProperty = historyProperty;
    // A null argument becomes an empty array here and in the next line, so Parameters and
    // QueryParameters are never null when read.
    Parameters      = parameters ?? Array.Empty<(string, string, string)>();
    QueryParameters = queryParameters ?? Array.Empty<string>();
    Query           = query;
    Template        = template;
  }

  internal string Resource { get; }

  internal string Action { get; }

  internal string Domain { get; }

  internal ApiScope Kind { get; }

  internal string Route { get; }

  internal string Target { get; }

  internal bool IsPaged { get; }

  internal string HistoryProperty { get; }

  internal (string, string, string)[] Parameters { get; }

  internal string[] QueryParameters { get; }

  internal string Query { get; }

  internal string Template { get; }

  /// <summary>
  /// This and the next five init-only properties are null unless set when the object is created.
  /// IsScoped treats a null Source as unscoped.
  /// </summary>
  internal ColumnList Source { get; init; }

  internal string PrimaryKeyColumn { get; init; }

  internal string[] PrimaryKeyColumns { get; init; }

  internal ActionSpec InsertAction { get; init; }

  internal ActionSpec UpdateAction { get; init; }

  internal ActionSpec DeleteAction { get; init; }

  /// <summary>
  /// Each instance gets its own empty list. The getter has no setter, but the list can still be
  /// filled after construction.
  /// </summary>
  internal List<PathMatcher> Segments { get; } = new List<PathMatcher>();

  /// <summary>
  /// PerCompany and the collection kinds are always scoped. Parameterized is scoped only when Target contains
  /// the literal "{companyId}", matched case-sensitively, or when Source reports company scoping. A
  /// null Source counts as unscoped. Target is read only for Parameterized, so it must be non-null there.
  /// </summary>
  internal bool IsScoped
    => Kind == ApiScope.PerCompany
       || IsCollectionKind
       || (Kind == ApiScope.Parameterized
           && (Target.Contains("{companyId}", StringComparison.Ordinal)
               || (Source?.IsCompanyScoped ?? false)));

  /// <summary>
  /// Used by IsScoped, which treats both PerEmployee and PerPayrollRun as always scoped.
  /// </summary>
  internal bool IsCollectionKind => Kind == ApiScope.PerEmployee || Kind == ApiScope.PerPayrollRun;

  /// <summary>
  /// For example, with Resource "Employees", Action "List", Kind PerEmployee and Target "x", this
  /// returns "Employees.List (PerEmployee x)". Null members render as empty text.
  /// </summary>
  public override string ToString()
    => $"{Resource}.{Action} ({Kind} {Target})";
}
