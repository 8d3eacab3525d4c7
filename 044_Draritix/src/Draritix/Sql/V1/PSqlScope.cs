using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1.Debugging;


namespace Draritix.Sql.V1;

/// <summary>
///     A PSQL parse scope.
/// </summary>
public class PSqlScope
  : IDisposable
{
  private static int
    scopeCounter = 0;

  internal PSqlScope(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    SqlExecutionStep   sqlExecutionStep,
    IPSqlExecutionHost tree,
    SqlColumnFieldBackedPSqlVariable                oldRecord,
    SqlColumnFieldBackedPSqlVariable                newRecord,
    SqlColumnFieldBackedPSqlVariable                sourceRecord,
    string             context,
    [CallerMemberName] string? origin = null)
  {
    // The tree is required because it owns the variable-index counter, the current-scope slot and
    // the expression parser inputs that every scope shares.
    if (tree is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpse012", "PSQL parse tree can't be null.");
    }

    AssignObjectId();
    parseTree        = tree;
    Parameters       = parseTree.Parameters?.Clone(owner, executionOptions) ?? new ParameterList();
    // Registers this scope as the current one on the shared parse tree, so symbol lookups made
    // through the tree resolve against it until Dispose restores the parent.
    parseTree.ActiveScope = this;

    ExpressionParser =
      ExpressionParser.CreateExpressionParser(
        owner,
        executionOptions,
        sqlExecutionStep,
        parseTree.ProviderManager,
        new PSqlSymbolTable(owner, executionOptions, parseTree),
        Parameters,
        new ExecutionEnvironment(
          owner,
          executionOptions,
          sqlExecutionStep,
          QueryMode.PSQL,
          this),
        tree.QueryPlanState);

    Manager                   = tree.ProviderManager;
    ExitLoopLabelTargets      = new Stack<LabelTarget>();
    ContinueLoopLabelTargets  = new Stack<LabelTarget>();
    LoopMemoResetFrames       = new Stack<List<int>>();
    LabelTargets              = new Dictionary<string, (LabelTarget LabelTarget, bool IsLoopLabel)>(SqlUtility.ColumnNameComparer);

    string scopeExitLabelTargetName = DataUtility.GetSqlContext(owner, executionOptions, "ExitFromScope", context);
    ReturnLabelTarget = Expression.Label(typeof(object), scopeExitLabelTargetName);
    InExceptionBlock  = false;

    this.oldRecord    = oldRecord;
    this.newRecord    = newRecord;
    this.sourceRecord = sourceRecord;
    this.origin       = origin;
  }

  internal PSqlScope(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    SqlExecutionStep   sqlExecutionStep,
    PSqlScope          parent,
    SqlColumnFieldBackedPSqlVariable                oldRecord,
    SqlColumnFieldBackedPSqlVariable                newRecord,
    SqlColumnFieldBackedPSqlVariable                sourceRecord,
    string             context,
    bool               resetTargets       = false,
    bool?              inExceptionBlock   = null,
    ParameterExpression? exceptionVariable = null,
    [CallerMemberName] string? origin = null)
  {
    if (parent is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpse013", "Parent scope can't be null.");
    }

    AssignObjectId();
    Parent              = parent;
    parseTree           = parent.parseTree;
    // Order matters: the new scope must be current on the tree before the expression parser is
    // built, and Dispose must run to hand the slot back to the parent.
    parseTree.ActiveScope = this;

    // The parent keeps its children so VariablesForAllScopes can walk down the tree; scopes are
    // never removed from this list.
    Parent.AddScope(owner, executionOptions, this);

    // Parameters are cloned rather than shared, so changes made inside this scope do not leak back
    // into the parent.
    Parameters =
      Parent
        .Parameters
        ?.Clone(owner, executionOptions) ??
      new ParameterList();

    ExpressionParser =
      ExpressionParser.CreateExpressionParser(
        owner,
        executionOptions,
        sqlExecutionStep,
        parseTree.ProviderManager,
        new PSqlSymbolTable(owner, executionOptions, parseTree),
        Parameters,
        new ExecutionEnvironment(
          owner,
          executionOptions,
          sqlExecutionStep,
          QueryMode.PSQL,
          this),
        parseTree.QueryPlanState);

    Manager = parent.Manager;

    // A reset gives the scope its own loop stacks, labels and return target. EXIT, CONTINUE,
    // labels and RETURN inside it then cannot jump to targets of the enclosing block.
    if (resetTargets)
    {
      ExitLoopLabelTargets      = new Stack<LabelTarget>();
      ContinueLoopLabelTargets  = new Stack<LabelTarget>();
      LoopMemoResetFrames       = new Stack<List<int>>();
      LabelTargets              = new Dictionary<string, (LabelTarget LabelTarget, bool IsLoopLabel)>(SqlUtility.ColumnNameComparer);

      string scopeExitLabelTargetName = DataUtility.GetSqlContext(owner, executionOptions, "ExitFromScopeWithParent", context);
      ReturnLabelTarget =
        Expression.Label(
          typeof(object),
          scopeExitLabelTargetName);
    }
    else
    {
      // The same stack and dictionary instances as the parent are reused, so loops pushed in a
      // child scope are visible to the parent and must be popped by the same code that pushed
      // them.
      ExitLoopLabelTargets     = parent.ExitLoopLabelTargets;
      ContinueLoopLabelTargets = parent.ContinueLoopLabelTargets;
      LoopMemoResetFrames      = parent.LoopMemoResetFrames;
      LabelTargets             = parent.LabelTargets;
      ReturnLabelTarget        = parent.ReturnLabelTarget;
    }

    // An explicit argument wins, then the parent's flag, then false. The parent is never null at
    // this point, so the final false applies only when the parent's flag is itself absent.
    InExceptionBlock =
      inExceptionBlock ??
      parent?.InExceptionBlock ??
      false;

    ExceptionVariable =
      exceptionVariable ??
      parent?.ExceptionVariable;

    this.oldRecord    = oldRecord;
    this.newRecord    = newRecord;
    this.sourceRecord = sourceRecord;
    this.origin       = origin;
  }

  /// <summary>
  ///     Unique ID of the scope.
  /// </summary>
  public int ObjectId
  {
    get;
    private set;
  }

  /// <summary>
  ///     SQL parameters taken over from the parent, if any.
  /// </summary>
  public ParameterList Parameters
  {
    get;
    private set;
  }

  private void AssignObjectId()
  {
    // Interlocked makes IDs unique across threads compiling at the same time. They start at 1, and
    // the counter wraps after int.MaxValue scopes.
    ObjectId = Interlocked.Increment(ref scopeCounter);
  }

  private void AddScope(GlobalState owner, ExecutionOptions executionOptions, PSqlScope scope)
  {
    scopes.Add(scope);
  }

  private readonly PSqlVariablesSymbolTable symbolTable = new PSqlVariablesSymbolTable();
  private readonly Dictionary<string, ObjectDefinition> inMemoryTables = new Dictionary<string, ObjectDefinition>(SqlUtility.ColumnNameComparer);
  private readonly List<PSqlScope> scopes = new List<PSqlScope>();

  /// <summary>
  ///     Declares a variable in the current scope.
  /// </summary>
  /// <param name="alias">Alias of the symbol; can be empty if not applicable.</param>
  /// <param name="name">Context-sensitive name of the variable.</param>
  /// <param name="dotnetDataType">.NET data type.</param>
  /// <param name="databaseDataType">Data type in the database.</param>
  /// <param name="type">Data type.</param>
  public PSqlVariable AddVariable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, string name, string dotnetDataType, string databaseDataType, Type type)
  {
    try
    {
      // Redeclaring a name that an enclosing scope already defines is rejected. The no-register
      // lookup is used so that the declaration is not counted as a parallel read.
      if (Parent != null)
      {
        if (Parent.TryGetSymbolNoRegister(owner, executionOptions, alias, name, out _))
        {
          throw new ValidationException(owner, executionOptions, "itgenpse014", ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse014_user_message_par1").FormatSafe(name));
        }
      }

      // Indexes come from a counter shared by every scope on the same tree, so variables in
      // sibling or nested scopes never share a slot. For example, three declarations in the outer
      // scope followed by one in a child scope give indexes 0, 1, 2 and 3.
      int
        variableIndex = parseTree.VariableIndex++;

      PSqlVariable
        variable =
          new PSqlVariable(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            variableIndex,
            alias,
            name,
            dotnetDataType,
            databaseDataType,
            type);

      ColumnInfo
        columnInfo =
          new ColumnInfo(
            name,
            name,
            null,
            null,
            name,
            variable.FieldDefinition,
            variableIndex,
            false);

      // A duplicate within this same scope surfaces here from the symbol table; the registered
      // names are traced before rethrowing.
      try
      {
        symbolTable.Add(owner, executionOptions, alias, name, columnInfo, variable);
      }
      catch (Exception)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Registered variable names in symbol table on exception: " + StringifyFormat.JoinNull(", ", symbolTable.Select(s => s.variable.QualifiedName)), "itgenpse139");
        throw;
      }

      return variable;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-scope-add-variable-name", name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-scope-add-variable-dotnet-data-type", dotnetDataType);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-scope-add-variable-database-data-type", databaseDataType);

      throw;
    }
  }

  /// <summary>
  ///     Parent scope; if <c>null</c> then this is the global scope.
  /// </summary>
  public PSqlScope? Parent
  {
    get;
  }

  internal string? UnitName
  {
    // The value is inherited from the nearest ancestor that has one set.
    get => unitName ?? Parent?.UnitName;
    set => unitName = value;
  }

  internal PSqlDebugUnit? DebugUnit
  {
    get => debugUnit ?? Parent?.DebugUnit;
    set => debugUnit = value;
  }

  private string?           unitName;
  private PSqlDebugUnit?    debugUnit;
  private readonly IPSqlExecutionHost parseTree;

  private readonly SqlColumnFieldBackedPSqlVariable      oldRecord;
  private readonly SqlColumnFieldBackedPSqlVariable      newRecord;
  private readonly SqlColumnFieldBackedPSqlVariable      sourceRecord;
  private readonly string?  origin;

  internal IProviderManager Manager { get; }

  internal ExpressionParser ExpressionParser
  {
    get;
  }

  private bool hadReturnStatement;

  public bool HadReturnStatement
  {
    get => hadReturnStatement;
    internal set
    {
      hadReturnStatement = value;
    }
  }

  public Stack<LabelTarget>   ExitLoopLabelTargets { get; }
  public Stack<LabelTarget>   ContinueLoopLabelTargets { get; }

  /// <summary>
  ///     Memoized function identifiers captured inside each active loop body.
  /// </summary>
  public Stack<List<int>> LoopMemoResetFrames { get; }
  public Dictionary<string, (LabelTarget LabelTarget, bool IsLoopLabel)> LabelTargets { get; }

  public LabelTarget  ReturnLabelTarget { get; }
  public PSqlVariable? ReturnVariable { get; set; }
  public bool InExceptionBlock { get; }

  /// <summary>
  ///     Non-null on the branch scopes of a parallelized
  ///     <c>FOR x IN EXTERNAL VALUES</c> / <c>FOR x IN n EXTERNAL TIMES</c>
  ///     body. Reads and writes of variables made from within such a scope
  ///     or its child scopes are registered on it.
  /// </summary>
  internal PSqlParallelParseAnalysis? ParallelAnalysis { get; set; }

  /// <summary>
  ///     Worker ordinal (row index in the source) representing the branch scope
  ///     this generator is parsing for. Used by <see cref="RegisterParallelRead"/>
  ///     and <see cref="RegisterParallelWrite"/> to attribute a read or write to
  ///     a specific worker.
  /// </summary>
  internal int ParallelBranchOrdinal { get; set; }

  /// <summary>
  ///     True if this scope, or any ancestor scope, has a parallel analysis.
  /// </summary>
  internal bool IsInsideParallelWorkerParse
  {
    get
    {
      // Any ancestor counts, because child scopes of a branch body are still parsed for that
      // worker.
      for (PSqlScope? probe = this; probe != null; probe = probe.Parent)
      {
        if (probe.ParallelAnalysis != null)
        {
          return true;
        }
      }

      return false;
    }
  }

  /// <summary>
  ///     Current <c>parseTree.VariableIndex</c> variable-index counter value.
  /// </summary>
  internal int VariableIndexSnapshot => parseTree.VariableIndex;

  /// <summary>
  ///     Walks up the scope chain; for each parallel parse scope, records
  ///     the variable as read by this branch (per worker ordinal). Called from
  ///     every read-only variable-resolution site on PSqlScope.
  /// </summary>
  internal void RegisterParallelRead(PSqlVariable variable)
  {
    // Every parallel scope on the chain is notified, not only the nearest one, so nested parallel
    // loops each see the access under their own branch ordinal.
    for (PSqlScope? probe = this; probe != null; probe = probe.Parent)
    {
      if (probe.ParallelAnalysis != null)
      {
        probe.ParallelAnalysis.RegisterRead(probe.ParallelBranchOrdinal, variable);
      }
    }
  }

  /// <summary>
  ///     Walks up the scope chain; for each parallel parse scope, records
  ///     the variable as written by this branch.
  /// </summary>
  internal void RegisterParallelWrite(PSqlVariable variable)
  {
    for (PSqlScope? probe = this; probe != null; probe = probe.Parent)
    {
      if (probe.ParallelAnalysis != null)
      {
        probe.ParallelAnalysis.RegisterWrite(probe.ParallelBranchOrdinal, variable);
      }
    }
  }

  public ParameterExpression? ExceptionVariable { get; }

  /// <summary>
  ///     Retrieves all symbol names in this scope and parent scopes.
  /// </summary>
  public IEnumerable<string> GetSymbolNames(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Nearer scopes are yielded first, so a name appears before the same name in an outer scope.
    foreach ((_, PSqlVariable variable) in symbolTable)
    {
      yield return variable.QualifiedName;
    }

    if (Parent != null)
    {
      foreach (string symbolName in Parent.GetSymbolNames(owner, executionOptions))
      {
        yield return symbolName;
      }
    }
  }

  /// <summary>
  ///     Retrieves all variables in this scope and parent scopes.
  /// </summary>
  public IEnumerable<PSqlVariable> VariablesInScope
  {
    get
    {
      foreach ((_, PSqlVariable variable) in symbolTable)
      {
        yield return variable;
      }

      if (Parent != null)
      {
        foreach (PSqlVariable variable in Parent.VariablesInScope)
        {
          yield return variable;
        }
      }
    }
  }

  /// <summary>
  ///     Retrieves all variables in this scope and child scopes.
  /// </summary>
  public IEnumerable<PSqlVariable> VariablesForAllScopes
  {
    get
    {
      foreach ((_, PSqlVariable variable) in symbolTable)
      {
        yield return variable;
      }

      // Descends depth-first through child scopes; the result includes variables of scopes that
      // have already been disposed.
      foreach (PSqlScope scope in scopes)
      {
        foreach (PSqlVariable variable in scope.VariablesForAllScopes)
        {
          yield return variable;
        }
      }
    }
  }

  /// <summary>
  ///     Attempts to resolve a variable.
  /// </summary>
  public bool TryGetVariable(
    GlobalState                        owner,
    ExecutionOptions                   executionOptions,
    string?                            alias,
    string?                            name,
    [NotNullWhen(true)] out PSqlVariable? variable)
  {
    bool
      result =
        TryGetVariableNoRegister(owner, executionOptions, alias, name, out variable);

    if (result)
    {
      // Read-only resolution: record this read against each parallel worker
      // scope in the parent chain.
      RegisterParallelRead(variable!);
    }

    return result;
  }

  /// <summary>
  ///     Variant of <see cref="TryGetVariable"/> that does NOT register a parallel
  ///     read. Public read-only callers should use the registered variant.
  /// </summary>
  internal bool TryGetVariableNoRegister(
    GlobalState                        owner,
    ExecutionOptions                   executionOptions,
    string?                            alias,
    string?                            name,
    [NotNullWhen(true)] out PSqlVariable? variable)
  {
    // The innermost scope wins; the first match stops the walk.
    for (PSqlScope? scope = this; scope != null; scope = scope.Parent)
    {
      if (scope.symbolTable.TryGetSymbol(owner, executionOptions, alias, name, out (ColumnInfo column, PSqlVariable variable)? symbol) &&
           symbol != null)
      {
        variable = symbol.Value.variable;

        return true;
      }
    }

    variable = null;

    return false;
  }

  /// <summary>
  ///   Attempts to find a :old, :new or :source record.
  /// </summary>
  public bool TryGetTriggerVariable(
    GlobalState                            owner,
    ExecutionOptions                       executionOptions,
    SqlExecutionStep                       sqlExecutionStep,
    string                                 name,
    TriggerVariableType                    triggerVariableType,
    [NotNullWhen(true)] out PSqlTriggerVariable? variable)
  {
    PSqlScope?
      scope = this;

    // The nearest scope carrying trigger records is used; a block with no such scope in its chain
    // is an error.
    while (scope != null &&
           !scope.HasTriggerRecords)
    {
      scope = scope.Parent;
    }

    if (scope == null)
    {
      throw new DraritixSqlException(owner, executionOptions, "itgenpse188", ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_pse188_msg"));
    }

    return scope
      .GetTriggerRecord(owner, executionOptions, triggerVariableType)
      .TryGetVariable(owner, executionOptions, sqlExecutionStep, Manager, name, out variable);
  }

  public IEnumerable<DatabaseColumn> GetAllTriggerVariableFields(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    SqlExecutionStep   sqlExecutionStep,
    TriggerVariableType triggerVariableType)
  {
    if (HasTriggerRecords)
    {
      return
        GetTriggerRecord(owner, executionOptions, triggerVariableType)
          .GetColumns(owner, executionOptions, sqlExecutionStep);
    }

    // Without local trigger records, this uses the nearest ancestor carrying them, or else the
    // root scope. If there is no parent, GetTriggerRecord throws for the missing record.
    PSqlScope?
      root = Parent;

    if (root != null)
    {
      while (root.Parent != null &&
             !root.HasTriggerRecords)
      {
        root = root.Parent;
      }

      return
        root
          .GetAllTriggerVariableFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            triggerVariableType);
    }

    return
      GetTriggerRecord(owner, executionOptions, triggerVariableType)
        .GetColumns(owner, executionOptions, sqlExecutionStep);
  }

  public bool HasTriggerRecords =>
    oldRecord != null ||
    newRecord != null ||
    sourceRecord != null;

  /// <summary>
  /// Throws when the requested record is absent; TryGetTriggerRecord is the non-throwing form.
  /// </summary>
  internal SqlColumnFieldBackedPSqlVariable GetTriggerRecord(GlobalState owner, ExecutionOptions executionOptions, TriggerVariableType triggerVariableType)
  {
    return
      triggerVariableType switch
      {
        TriggerVariableType.Old    => oldRecord ?? throw new DraritixSystemException(owner, executionOptions, "itgenpse189", "No :old record."),
        TriggerVariableType.New    => newRecord ?? throw new DraritixSystemException(owner, executionOptions, "itgenpse190", "No :new record."),
        TriggerVariableType.Source => sourceRecord ?? throw new DraritixSystemException(owner, executionOptions, "itgenpse191", "No :source record."),
        _                          =>
          throw new DraritixSystemException(owner, executionOptions, "itgenpse192", $"Unknown trigger variable type '{triggerVariableType}'")
      };
  }

  internal bool TryGetTriggerRecord(GlobalState owner, ExecutionOptions executionOptions, TriggerVariableType triggerVariableType, [NotNullWhen(true)] out SqlColumnFieldBackedPSqlVariable? triggerRecord)
  {
    triggerRecord =
      triggerVariableType switch
      {
        TriggerVariableType.Old    => oldRecord,
        TriggerVariableType.New    => newRecord,
        TriggerVariableType.Source => sourceRecord,
        _                          =>
          throw new DraritixSystemException(owner, executionOptions, "itgenpse229", $"Unknown trigger variable type '{triggerVariableType}'")
      };

    return triggerRecord != null;
  }

  /// <summary>
  ///     Attempts to find a columns.
  /// </summary>
  internal bool TryGetSymbol(
    GlobalState                     owner,
    ExecutionOptions                executionOptions,
    string?                         alias,
    string?                         name,
    [NotNullWhen(true)] out ColumnInfo? column)
  {
    for (PSqlScope? scope = this; scope != null; scope = scope.Parent)
    {
      if (scope.symbolTable.TryGetSymbol(owner, executionOptions, alias, name, out (ColumnInfo column, PSqlVariable variable)? symbol) &&
           symbol != null)
      {
        column = symbol.Value.column;
        // The read is registered from this scope, not from the scope where the symbol was found,
        // so the branch doing the reading is credited.
        RegisterParallelRead(symbol.Value.variable);

        return true;
      }
    }

    column = null;

    return false;
  }

  /// <summary>
  ///     Variant of <see cref="TryGetSymbol"/> that does NOT register a parallel
  ///     read.
  /// </summary>
  internal bool TryGetSymbolNoRegister(
    GlobalState                     owner,
    ExecutionOptions                executionOptions,
    string?                         alias,
    string?                         name,
    [NotNullWhen(true)] out ColumnInfo? column)
  {
    for (PSqlScope? scope = this; scope != null; scope = scope.Parent)
    {
      if (scope.symbolTable.TryGetSymbol(owner, executionOptions, alias, name, out (ColumnInfo column, PSqlVariable variable)? symbol) &&
           symbol != null)
      {
        column = symbol.Value.column;

        return true;
      }
    }

    column = null;

    return false;
  }

  /// <summary>
  ///     Keeps track of an in-memory table definition.
  /// </summary>
  internal void AddOrReplaceDefinedInMemoryTable(GlobalState owner, ExecutionOptions executionOptions, string name, ObjectDefinition objectDefinition, CreateOrReplaceAction action)
  {
    try
    {
      // The lookup includes parent scopes. IF NOT EXISTS leaves an existing definition in place, OR REPLACE and
      // REPLACE overwrite it, and any other action on an existing name is a validation error.
      if (TryGetDefinedInMemoryTableInternal(owner, executionOptions, name, out _))
      {
        switch (action)
        {
          case CreateOrReplaceAction.CreateIfNotExists:
            return;

          case CreateOrReplaceAction.CreateOrReplace:
          case CreateOrReplaceAction.Replace:
            break;

          default:
            throw new ValidationException(owner, executionOptions, "itgenpse147", ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse147_msg_par1").FormatSafe(name), ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse147_hint"), naturalKey: name);
        }
      }

      try
      {
        // The entry is always written in this scope, so a redefinition shadows an outer table
        // rather than replacing it.
        inMemoryTables[name] = objectDefinition;
      }
      catch (Exception)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Registered local in-memory table definition names on exception: " + StringifyFormat.JoinNull(", ", inMemoryTables.Keys), "itgenpse148");
        throw;
      }
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-scope-add-in-memory-table-definition-name", name);

      throw;
    }
  }

  /// <summary>
  ///     Tries to get a previously defined ObjectDefinition.
  /// </summary>
  /// <returns>True if defined; else false.</returns>
  internal bool TryGetDefinedInMemoryTable(GlobalState owner, ExecutionOptions executionOptions, ObjectSpecification objectSpecification, [NotNullWhen(true)] out ObjectDefinition? objectDefinition)
  {
    string?
      name = objectSpecification.ObjectName;

    // A null or empty name is rejected before lookup.
    if (string.IsNullOrEmpty(name))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpse149", "No table name.");
    }

    return TryGetDefinedInMemoryTableInternal(owner, executionOptions, name, out objectDefinition);
  }

  /// <summary>
  ///     Tries to get a previously defined ObjectDefinition.
  /// </summary>
  /// <returns>True if defined; else false.</returns>
  protected bool TryGetDefinedInMemoryTableInternal(GlobalState owner, ExecutionOptions executionOptions, string name, [NotNullWhen(true)] out ObjectDefinition? objectDefinition)
  {
    if (inMemoryTables.TryGetValue(name, out objectDefinition))
    {
      return true;
    }

    if (Parent != null)
    {
      if (Parent.TryGetDefinedInMemoryTableInternal(owner, executionOptions, name, out objectDefinition))
      {
        return true;
      }
    }

    return false;
  }

  void IDisposable.Dispose()
  {
    // No Owner; too much overhead for little information including visibility in the debugger.

    DraritixTrace.WriteLine(GlobalStateDestructor, ExecutionOptionsDestructor, $"Drop scope with ID {ObjectId} and switch to parent scope.", "itgenpse140", LoggingLevel.Debug);

    // Restores the parent as the current scope on the tree; a global scope sets the slot to null.
    // Scopes must be disposed in reverse order of creation.
    parseTree.ActiveScope = Parent;
  }

  public override string ToString()
  {
    return $"PSQL scope #{ObjectId}";
  }

  /// <summary>
  /// Static state is used so Dispose can trace without an owner or options from the caller.
  /// </summary>
  private static readonly GlobalState
    GlobalStateDestructor = GlobalState.ForDestructor("Dispose");

  private static ExecutionOptions?
    executionOptionsDestructorCached;

  private static ExecutionOptions
    ExecutionOptionsDestructor
  {
    get
    {
      return
        ExecutionOptions
          .GetDefaultExecutionOptionsWithoutWaiting(
            GlobalStateDestructor,
            ref executionOptionsDestructorCached,
            "ExecutionOptionsDestructor");
    }
  }
}
