/*
 * Stores the fields of one operation, all fixed at construction and read-only afterwards.
 */
namespace Discretion;

#pragma warning disable 1591

internal sealed class OperationDefinition
{
  /// <summary>
  /// Each argument is stored under a differently named property: NameWord goes to TargetName,
  /// HttpMethod to Alias, PathTemplate to Prefix, SendsMultipartForm to IsNullable,
  /// ReturnedColumnName to AnswerProperty, Scope to Label, Summary to Hint, and Definition to
  /// Placeholder. Go by the assignments below, not by the names. Calling with no trailing
  /// parameters gives Fields an empty array.
  /// </summary>
  internal OperationDefinition(string Name,
                               string NameWord,
                               string HttpMethod,
                               string PathTemplate,
                               bool SendsMultipartForm,
                               string ReturnedColumnName,
                               string Scope,
                               string Summary,
                               string Definition,
                               params ParameterDefinition[] Parameters)
  {
    this.Name      = Name;
    TargetName     = NameWord;
    Alias          = HttpMethod;
    Prefix         = PathTemplate;
    IsNullable     = SendsMultipartForm;
    AnswerProperty = ReturnedColumnName;
    Label          = Scope;
    Hint           = Summary;
    Placeholder    = Definition;
    Fields         = Parameters;
  }

  internal string Name { get; }

  internal string TargetName { get; }

  internal string Alias { get; }

  internal string Prefix { get; }

  internal bool IsNullable { get; }

  internal string AnswerProperty { get; }

  internal string Label { get; }

  internal string Hint { get; }

  internal string Placeholder { get; }

  internal ParameterDefinition[] Fields { get; }
}
