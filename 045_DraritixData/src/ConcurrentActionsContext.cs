/*
 * Counts how deeply actions are nested, shared across threads, using an interlocked counter and a
 * stack of context labels. IncreaseConcurrentActions raises the counter and pushes a
 * "context(thread N)" label. DecreaseConcurrentActions lowers it and pops one label, so the
 * counter and the stack stay in step only when every increase is matched by a decrease. Depths
 * above 188 trace a warning that lists all labels. Depths above 250 throw, after the counter has
 * already been raised and the label pushed.
 */
using System.Collections.Concurrent;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Thread-safe administration of recursion level.
/// We are not allowed to rename this class to ConnectionContext. It will break compatibility of assemblies.
/// </summary>
public class ConcurrentActionsContext
{
  /// <summary>
  /// Labels of the pending actions, newest on top. TryPop removes the newest label, which need not
  /// be the one pushed by the calling thread.
  /// </summary>
  private readonly ConcurrentStack<string> _concurrentActionsStack = new ConcurrentStack<string>();

  /// <summary>
  /// Changed only through Interlocked, so concurrent increases and decreases are not lost.
  /// </summary>
  private int _recursionLevel;

  public int RecursionLevel => _recursionLevel;

  public void DecreaseConcurrentActions(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    // The check reads the value before decrementing. At 0 it warns but still decrements, so the
    // counter can go below zero.
    if (_recursionLevel <= 0)
    {
      DraritixTrace
        .WriteLine(owner, executionOptions, "Negative recursion level should not occur.",
          "itgencmr642", LoggingLevel.Warning, parameter1: _recursionLevel, parameter2: manager.SessionId);
    }

    Interlocked.Decrement(ref _recursionLevel);

    // On an empty stack TryPop just returns false, so an unmatched decrease does not throw here.
    _concurrentActionsStack.TryPop(out _);
  }

  public void IncreaseConcurrentActions(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string context
  )
  {
    Interlocked.Increment(ref _recursionLevel);

    int threadIndex = Environment.CurrentManagedThreadId;

    _concurrentActionsStack.Push($"{context}(thread {threadIndex})");

    // The field is read again after the increment and may include other threads' increments. For
    // example, 189 traces only this warning, while 251 traces both this warning and the one below
    // and then throws.
    if (_recursionLevel > 188)
    {
      string contexts = StringifyFormat.JoinNull(Environment.NewLine + "* ", _concurrentActionsStack.ToArray());

      DraritixTrace
        .WriteLine(owner, executionOptions,
          $"Warning, the current level of {_recursionLevel:N0} approaches the maximum recursion level of {250:N0}. Contexts: {contexts}",
          "itgencmr155", LoggingLevel.Warning, parameter1: _recursionLevel, parameter2: manager.SessionId);
    }

    // The exception leaves the counter incremented and the label on the stack.
    if (_recursionLevel > 250)
    {
      string contexts = StringifyFormat.JoinNull(Environment.NewLine + "* ", _concurrentActionsStack.ToArray());

      DraritixTrace
        .WriteLine(owner, executionOptions,
          $"Warning, the current level of {_recursionLevel:N0}  has reached maximum recursion level of {250}. Contexts: {contexts}",
          "itgencmr156", LoggingLevel.Debug, parameter1: _recursionLevel, parameter2: manager.SessionId);

      throw new DraritixSystemException(owner, executionOptions, "itgencmr110",
        $"The maximum recursion level of {250:N0} for actions has been reached.",
        "Please reduce concurrency, or simplify the provider and it's actions dependence.");
    }
  }
}
