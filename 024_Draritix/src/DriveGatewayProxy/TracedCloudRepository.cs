using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Draritix.Basics;
using Draritix.Drive.Repository;
using DirectoryInfo = Draritix.Drive.Repository.DirectoryInfo;

namespace DriveGatewayProxy
{
  /// <summary>
  /// Wraps a cloud repository so that every call takes a turn on a lock, is traced with its duration,
  /// and has its failure recorded before it reaches the caller.
  /// </summary>
  internal sealed class TracedCloudRepository : ICloudRepo, IDriveInsight
  {
    private readonly ICloudRepo repository;

    /// <summary>
    /// The repository's optional insight calls, when it offers them.
    /// </summary>
    private readonly IDriveInsight? insight;

    /// <summary>
    /// Whether the repository can handle content reads in parallel; when so, a reader/writer lock is used,
    /// otherwise all calls take a turn on the repository itself.
    /// </summary>
    private readonly bool parallel;

    // Lock waits of at least this many milliseconds are written to the trace.
    private const double WaitThresholdMs = 100;

    // Longest time to spin between search steps while other calls queue for the lock.
    private static readonly TimeSpan MaximumYield = TimeSpan.FromSeconds(2L);

    /// <summary>
    /// Locking for work the repository can do in parallel on its own.
    /// </summary>
    private readonly ReaderWriterLockSlim repositoryLock = new ReaderWriterLockSlim();

    /// <summary>
    /// Both the insight interface and parallel mode are detected once here, so they stay fixed for
    /// the life of the wrapper.
    /// </summary>
    public TracedCloudRepository(ICloudRepo repository)
    {
      this.repository = repository;
      insight = repository as IDriveInsight;
      parallel = repository is IParallelContentReads;
      }

    /// <summary>Whether the repository reports insight such as status and activity.</summary>
    public bool SupportsInsight => insight is not null;

    public DriveStatus GetStatus()
    {
      return Resolve(nameof(GetStatus), () => insight?.GetStatus() ?? new DriveStatus(), false);
      }

    /// <summary>
    /// Activity and call queries bypass Resolve, so they take no lock and are not traced. They can
    /// run while another call holds the repository.
    /// </summary>
    public DriveActivity GetActivity()
    {
      return insight?.GetActivity() ?? new DriveActivity();
      }

    public DriveActivityCalls GetCalls(TimeSpan maximumAge, int maximum, long knownMarker)
    {
      return insight?.GetCalls(maximumAge, maximum, knownMarker) ?? new DriveActivityCalls();
      }

    public string? GetWebAddress(string path)
    {
      return Resolve(nameof(GetWebAddress), () => insight?.GetWebAddress(path), false);
    }

    public IReadOnlyList<DriveSearchHit> Search(string query, int maximum)
    {
      // Each MoveNext runs as its own Resolve turn, so the lock is released between steps. This
      // lets other calls run during a long search instead of after it.
      if (repository is IStepwiseSearch steps)
      {
        List<DriveSearchHit> hits = new List<DriveSearchHit>();
        using var settle = steps.SearchInSteps(query, maximum).GetEnumerator();
        while (Resolve(nameof(Search), settle.MoveNext, false))
        {
          hits.AddRange(settle.Current);

          // Yield runs outside the lock, after one step released it and before the next step asks
          // again.
          Yield();
          }

        return hits;
        }

      return Resolve(nameof(Search), () => insight?.Search(query, maximum) ?? Array.Empty<DriveSearchHit>(), false);
    }

    /// <summary>Lets waiting calls take the repository between search steps.</summary>
    private void Yield()
    {
      if (!parallel)
      {
        Thread.Yield();
        return;
        }

      // The active scanner released the lock. Spin briefly to let queued clients grab it, but never stall.
      long started = Stopwatch.GetTimestamp();
      SpinWait spin = default;
      // The spin stops once no thread is waiting, or after MaximumYield (2 s), whichever comes
      // first. It never blocks until the queue is empty.
      while (repositoryLock.WaitingWriteCount + repositoryLock.WaitingReadCount > 0
             && Stopwatch.GetElapsedTime(started) < MaximumYield)
      {
        spin.SpinOnce();
        }
      }

    /// <summary>
    /// Runs one call on the repository within a trace span. When the repository handles reads in parallel,
    /// shared calls take a reader lock and others a writer lock; otherwise every call locks the repository.
    /// Failures are traced and rethrown.
    /// </summary>
    private T Resolve<T>(string activity, Func<T> work, bool shared = false)
    {
      using var turn = DriveTrace.StartSpan("Drive " + activity, "itgendrv015", ActivityKind.Server);

      // Taken before the lock is requested, so Waited measures only the time spent acquiring it.
      long requested = Stopwatch.GetTimestamp();

      if (parallel)
      {
        if (shared)
        {
          // ReaderWriterLockSlim is created without recursion support. A work delegate that calls
          // back into this wrapper on the same thread throws LockRecursionException instead of
          // deadlocking.
          repositoryLock.EnterReadLock();
          }
        else
        {
          repositoryLock.EnterWriteLock();
          }

        Waited(activity, requested);
        try
        {
          return Apply(activity, work, turn);
          }
        finally
        {
          if (shared)
          {
            repositoryLock.ExitReadLock();
            }
          else
          {
            repositoryLock.ExitWriteLock();
            }
          }
        }

      // Without parallel support, calls serialize on the wrapped repository object itself. Any
      // other code that locks that same object contends with these calls.
      lock (repository)
      {
        Waited(activity, requested);

        return Apply(activity, work, turn);
        }
      }

    /// <summary>Records that a turn had to wait long enough to have been out of the ordinary.</summary>
    private static void Waited(string activity, long started)
    {
      double elapsed = Stopwatch.GetElapsedTime(started).TotalMilliseconds;

      // Waits of, for example, 150 ms are logged, while 99 ms are not. The threshold is inclusive
      // at 100 ms.
      if (elapsed >= WaitThresholdMs)
      {
        DriveTrace.Write(
          "itgendrv016",
          LoggingLevel.Info,
          $"{activity} waited {elapsed:N0} ms for the lock of the repository, held by another call.",
          null,
          elapsed);
      }
    }

    /// <summary>Runs the member and logs how long it took, and records a fault on the trace before it continues to the engine.</summary>
    private static T Apply<T>(string activity, Func<T> work, TraceActivityScope? turn)
    {
      long started = Stopwatch.GetTimestamp();

      try
      {
        T result = work();

        double elapsed = Stopwatch.GetElapsedTime(started).TotalMilliseconds;

        DriveTrace.Write(
          "itgendrv017",
          LoggingLevel.Debug,
          activity + " finished.",
          null,
          elapsed);

        return result;
        }
      catch (Exception ex)
      {
        // The fault is attached to this call's span before the span is disposed by the caller's
        // using.
        DriveTrace.Fail(turn, ex);

        string handled =
          $"{activity} failed after {Stopwatch.GetElapsedTime(started).TotalMilliseconds:N0} ms; the engine receives a failed result.";
        DriveTrace.Handled("itgendrv018", ex, handled);

        // A bare throw keeps the original stack trace, so the caller sees the repository's own
        // exception.
        throw;
        }
      }

    public DirectoryInfo GetDirectoryById(int id)
    {
      return Resolve(nameof(GetDirectoryById), () => repository.GetDirectoryById(id), false);
    }

    public byte[] GetFileContentsByName(string path)
    {
      return Resolve(nameof(GetFileContentsByName), () => repository.GetFileContentsByName(path));
    }

    public byte[] GetFileContentsById(Guid id, long startOffset, int nrOfBytes)
    {
      return Resolve(nameof(GetFileContentsById), () => repository.GetFileContentsById(id, startOffset, nrOfBytes), true);
    }

    public bool SetFileContents(string path, Guid version, long startOffset, long size, byte[] Data)
    {
      return Resolve(nameof(SetFileContents), () => repository.SetFileContents(path, version, startOffset, size, Data), false);
    }

    public bool DeleteFile(Guid version)
    {
      return Resolve(nameof(DeleteFile), () => repository.DeleteFile(version), false);
    }

    public bool DeleteDirectory(int id)
    {
      return Resolve(nameof(DeleteDirectory), () => repository.DeleteDirectory(id), false);
    }

    public bool MoveFile(Guid version, string targetPath)
    {
      return Resolve(nameof(MoveFile), () => repository.MoveFile(version, targetPath), false);
    }

    public bool MoveDirectory(int id, string targetPath)
    {
      return Resolve(nameof(MoveDirectory), () => repository.MoveDirectory(id, targetPath), false);
    }

    public int CreateDirectory(string path)
    {
      return Resolve(nameof(CreateDirectory), () => repository.CreateDirectory(path), false);
    }

    public bool CreateFile(string path, Guid version, long size)
    {
      return Resolve(nameof(CreateFile), () => repository.CreateFile(path, version, size), false);
    }

    public string GetDirectoryPath(int id)
    {
      return Resolve(nameof(GetDirectoryPath), () => repository.GetDirectoryPath(id), false);
    }

    public bool IsReadOnly
    {
      get { return Resolve(nameof(IsReadOnly), () => repository.IsReadOnly); }
    }

    public long GetLatestChange()
    {
      return Resolve(nameof(GetLatestChange), () => repository.GetLatestChange(), false);
    }
    public IReadOnlyList<int> GetDirectoriesChangedSince(long sequence)
    {
      return Resolve(
        nameof(GetDirectoriesChangedSince),
        () => repository.GetDirectoriesChangedSince(sequence),
        false);
      }
    }
  }
