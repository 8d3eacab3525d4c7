namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Delegate for function to retrieve the fields of a view.
/// </summary>
public delegate DatabaseColumnDefinitionCollection GetViewFieldsDelegate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition);
