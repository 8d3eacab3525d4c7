/*
 * Keeps seven provider settings as plain instance fields, each read and written by one Get/Set
 * pair. The accessors ignore their GlobalState, ExecutionOptions and SqlExecutionStep arguments,
 * so a value belongs to the provider instance and every execution sharing that instance sees the
 * same value. No setter checks or converts its input.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The XML provider's own settings (ExactOnlineXmlProvider.ProviderAttributes.cs registers them as provider attributes with these
// getters and setters; ExactOnlineXmlProvider.Authentication.cs reads which answers with errors are ignored), declared by no
// file; written from their callers.
public partial class ExactOnlineXmlProvider
{
  /// <summary>
  /// Until a setter runs this holds the int default of zero. The setter stores any value, including
  /// a negative one, and nothing in this file decrements it.
  /// </summary>
  private int limitPartitionCallsLeft;
  /// <summary>
  /// The accessor names don't match these field names: IgnoreXmlWarnings maps to this field,
  /// IgnoreXmlErrors to _ignoreNormalErrors, and the NoAccess and Fatal pairs to the next two
  /// fields.
  /// </summary>
  private bool _ignoreWarningsInActions;
  private bool _ignoreNormalErrors;
  private bool _ignoreNoAccessErrors;
  private bool _ignoreFatalErrors;
  /// <summary>
  /// Like the other flags here, this starts as false until its setter is called.
  /// </summary>
  private bool useOptimizedXmlProcessing;
  private bool usePredefinedFields;

  private int GetLimitPartitionCallsLeft(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => limitPartitionCallsLeft;

  private void SetLimitPartitionCallsLeft(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int value) => limitPartitionCallsLeft = value;

  private bool GetIgnoreXmlWarnings(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => _ignoreWarningsInActions;

  private void SetIgnoreXmlWarnings(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => _ignoreWarningsInActions = value;

  /// <summary>
  /// This returns _ignoreNormalErrors, so renaming a field means updating its accessor pair by
  /// hand.
  /// </summary>
  private bool GetIgnoreXmlErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => _ignoreNormalErrors;

  private void SetIgnoreXmlErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => _ignoreNormalErrors = value;

  private bool GetIgnoreXmlNoAccessErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => _ignoreNoAccessErrors;

  private void SetIgnoreXmlNoAccessErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => _ignoreNoAccessErrors = value;

  private bool GetIgnoreXmlFatalErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => _ignoreFatalErrors;

  private void SetIgnoreXmlFatalErrors(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => _ignoreFatalErrors = value;

  private bool GetUseOptimizedXmlProcessing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => useOptimizedXmlProcessing;

  private void SetUseOptimizedXmlProcessing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => useOptimizedXmlProcessing = value;

  private bool GetUsePredefinedFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => usePredefinedFields;

  private void SetUsePredefinedFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => usePredefinedFields = value;
}
