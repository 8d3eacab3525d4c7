/*
 * Starting the delegate with StartNew on the default scheduler runs it on a thread-pool thread, so
 * its awaits do not resume on the caller's context. Unwrap exposes the inner task, and GetResult
 * blocks until it finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace App.Installer;

/// <summary>
/// Runs asynchronous work synchronously on the default task scheduler.
/// </summary>
static class AsyncHelper
{
  static readonly TaskFactory taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

  public static TResult RunSync<TResult>(Func<Task<TResult>> func)
  {
    return taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
  }

  public static void RunSync(Func<Task> func)
  {
    taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
  }
}
