namespace Draritix.Data;


public interface
  IProviderAttribute
{
  /// <summary>
  /// Sets the value. origin tells where the new value came from, to be checked against the
  /// AllowSetFrom* flags.
  /// </summary>
  void
    SetValue(GlobalState              owner,
             ExecutionOptions   executionOptions,
             SqlExecutionStep   sqlExecutionStep,
             IProviderManager         manager,
           object                   attributeValue,
           ProviderAttributeNewValueOrigin origin);

  /// <summary>
  /// The extension code.
  /// </summary>
  string Code
  {
    get;
  }

  string Label
  {
    get;
  }

  string[] GetAllCodes();

  string Description
  {
    get;
  }

  string ToolTip
  {
    get;
  }

  /// <summary>
  /// May return null, for instance when no value is set.
  /// </summary>
  object?
    GetValue(GlobalState              owner,
             ExecutionOptions   executionOptions,
             SqlExecutionStep   sqlExecutionStep);

  #nullable disable

  /// <summary>
  /// Gives a displayable form of the value for attributes whose display level is not Show.
  /// </summary>
  string?
    GetObfuscatedStringValue(GlobalState              owner,
             ExecutionOptions   executionOptions,
             SqlExecutionStep   sqlExecutionStep);

  #nullable restore

  ProviderAttributeNewValueOrigin
    Origin
  {
    get;
  }

  object? DefaultValue
  {
    get;
  }

  bool HasGetter
  {
    get;
  }

  bool HasSetter
  {
    get;
  }

  bool AllowSetFromSetStatement
  {
    get;
  }

  bool AllowSetFromProviderFile
  {
    get;
  }

  bool AllowSetFromConnectionString
  {
    get;
  }

  /// <summary>
  /// Unlike the other Allow* flags, this one has a setter and can be changed after the attribute is
  /// built.
  /// </summary>
  bool AllowSetFromLogOn { get; set; }

  ProviderAttributeValueDisplaySecurityLevel ValueDisplaySecurityLevel
  {
    get;
  }

  int DisplayOrder
  {
    get;
  }

/// <summary>
/// Returns a copy, so settings can be changed on the copy without touching the original.
/// </summary>
IProviderAttribute
  Clone(GlobalState              owner,
                        ExecutionOptions   executionOptions,
                        SqlExecutionStep   sqlExecutionStep);

  string Explanation
  {
    get;
  }

  string[] AlternativeCodes
  {
    get;
  }

  /// <summary>
  /// May be null; check before invoking. It takes the new value as its last argument.
  /// </summary>
  Action <GlobalState              ,
          ExecutionOptions   ,
          SqlExecutionStep   ,
          object?>? Setter
  {
    get;
  }

  Func <GlobalState              ,
        ExecutionOptions   ,
        SqlExecutionStep   ,
        object?>? DefaultValueGetter
  {
    get;
  }

  /// <summary>
  /// May be null, like Setter and DefaultValueGetter.
  /// </summary>
  Func <GlobalState              ,
        ExecutionOptions   ,
        SqlExecutionStep   ,
        object?>? Getter
  {
    get;
  }

  /// <summary>
  /// Category of this attribute (maintenance).
  /// </summary>
  ProviderAttributeCategory Category { get; set; }

  /// <summary>
  /// Should this attribute be written to the database connection string for driver maintenance clients?
  /// </summary>
  bool IncludeInDatabaseConnectionString
  {
    get;
  }

  bool IncludeInDraritixConnectionString
  {
    get;
  }

  bool
    ValueRevealsOsProperties
  {
    get;
  }

  bool Obsoleted
  {
    get;
  }

  /// <summary>Wire type name of the attribute's enclosing driver-side type (parameter
  /// group or namespace). Stamped by the catalog emitter at registration so the
  /// wire-form catalog can carry <c>PropertyRecord.DefiningType</c>. Null until the
  /// catalog emitter populates it.</summary>
  Type?
    DefiningType
  {
    get;
    set;
  }

  /// <summary>
  /// The value's CLR type, to be read together with ValueKind.
  /// </summary>
  Type
    Type
  {
    get;
  }

  ProviderAttributeValueKind ValueKind
  {
    get;
  }

  /// <summary>
  /// The choices allowed when ValueKind is Choice or ChoiceList.
  /// </summary>
  string[] AllowedValues
  {
    get;
  }

  bool Required
  {
    get;
  }
}
