namespace Discretion;

#pragma warning disable 1591

/// <summary>
/// Describes one operation and its input fields. Every value is fixed at construction.
/// </summary>
internal sealed class OperationDefinition
{
  internal OperationDefinition(string sourceName,
                               string targetName,
                               string alias,
                               string prefix,
                               bool isNullable,
                               string answerProperty,
                               string label,
                               string hint,
                               string placeholder,
                               params ParameterDefinition[] parameters)
  {
    SourceName     = sourceName;
    TargetName     = targetName;
    Alias          = alias;
    Prefix         = prefix;
    IsNullable     = isNullable;
    AnswerProperty = answerProperty;
    Label          = label;
    Hint           = hint;
    Placeholder    = placeholder;
    // Fields is the params array itself, not a copy. With no parameters it is empty, and an array
    // passed explicitly stays shared with the caller.
    Fields         = parameters;
  }

  internal string SourceName { get; }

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
