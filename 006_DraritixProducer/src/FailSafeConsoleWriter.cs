using System;
using System.IO;
using System.Text;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// A <see cref="TextWriter"/> for the process standard output (<see cref="Console.Out"/>), which lets program runs
/// end gracefully when their output consumer stops consuming the output while they are still producing output.
/// </summary>
/// <remarks>
/// The first observed output failure is reported on standard error and logged as a warning; all further standard output
/// is discarded. Other exceptions are passed through unchanged.
/// </remarks>
public sealed class FailSafeConsoleWriter : TextWriter
{
  private readonly TextWriter                              _inner;
  private readonly GlobalState                             _owner;
  private readonly ExecutionOptions?                       _executionOptions;
  /// <summary>
  /// 0 until the first output failure, then 1 for good; also serves as the "report once" flag.
  /// </summary>
  private          int                                     _inspectedFailures;
  /// <summary>
  /// Process-wide so Install wraps Console.Out at most once, even when called concurrently.
  /// </summary>
  private static   int                                     _installed;

  /// <summary>
  /// A standard output writer which translates an observed standard output write failure as described in the class documentation.
  /// </summary>
  public FailSafeConsoleWriter(GlobalState owner, ExecutionOptions? executionOptions, TextWriter inner)
  {
    _owner = owner;
    _executionOptions = executionOptions;
    _inner = inner;
  }

  /// <summary>
  /// Installs the fail safe writer on the process standard output stream, once.
  /// </summary>
  public static void Install(GlobalState owner, ExecutionOptions? executionOptions)
  {
    // Only the first caller sees 0; later calls return, so the writer is never wrapped inside
    // itself.
    if (Interlocked.Exchange(ref _installed, 1) != 0)
    {
      return;
    }

    // Synchronized because Console.Out is shared across threads; the inner writer is the standard
    // output at install time.
    Console.SetOut(TextWriter.Synchronized(new FailSafeConsoleWriter(owner, executionOptions, Console.Out)));
  }

  /// <summary>
  /// Whether a standard output write failure has been observed.
  /// </summary>
  public bool Failed => Volatile.Read(ref _inspectedFailures) != 0;

  /// <inheritdoc />
  public override Encoding Encoding => _inner.Encoding;

  /// <inheritdoc />
  public override IFormatProvider FormatProvider => _inner.FormatProvider;

  /// <inheritdoc />
  public override void Write(char value)
  {
    // After the first failure every write is dropped without touching the inner writer again.
    if (Failed)
    {
      return;
    }

    try
    {
      _inner.Write(value);
    }
    catch (Exception ex) when (IsOutputFailure(ex))
    {
      this._SwallowFailure(ex);
    }
  }

  /// <inheritdoc />
  public override void Write(char[] buffer, int index, int count)
  {
    if (Failed)
    {
      return;
    }

    try
    {
      _inner.Write(buffer, index, count);
    }
    catch (Exception ex) when (IsOutputFailure(ex))
    {
      this._SwallowFailure(ex);
    }
  }

  /// <inheritdoc />
  public override void Write(string? value)
  {
    if (Failed)
    {
      return;
    }

    try
    {
      _inner.Write(value);
    }
    catch (Exception ex) when (IsOutputFailure(ex))
    {
      this._SwallowFailure(ex);
    }
  }

  /// <inheritdoc />
  public override void WriteLine(string? value)
  {
    if (Failed)
    {
      return;
    }

    try
    {
      _inner.WriteLine(value);
    }
    catch (Exception ex) when (IsOutputFailure(ex))
    {
      this._SwallowFailure(ex);
    }
  }

  /// <inheritdoc />
  public override void Flush()
  {
    if (Failed)
    {
      return;
    }

    try
    {
      _inner.Flush();
    }
    catch (Exception ex) when (IsOutputFailure(ex))
    {
      this._SwallowFailure(ex);
    }
  }

  /// <summary>
  /// Recognizes the exceptions standard output write failures have at the moment their output consumer has stopped consuming.
  /// </summary>
  public static bool IsOutputFailure(Exception ex) =>
    ex is IOException
    || ex is ObjectDisposedException
    || ex is UnauthorizedAccessException && ex.InnerException is IOException;

  /// <summary>
  /// Called only for exceptions accepted by IsOutputFailure; others propagate from the write.
  /// </summary>
  private void _SwallowFailure(Exception ex)
  {
    // Only the first failure is reported; concurrent or later failures return silently.
    if (Interlocked.Exchange(ref _inspectedFailures, 1) != 0)
    {
      return;
    }

    try
    {
      // Standard error may fail as well when the consumer is gone; that failure is ignored so the
      // run can continue.
      Console.Error.WriteLine($@"itgencow001: Standard output can not be written ({ex.Message}); what follows for standard output is discarded.");
    }
    catch (Exception)
    {
    }

    DraritixTrace.WriteLine(
      _owner,
      _executionOptions,
      $@"Standard output can not be written: {ex}. Continue, discarding what follows for standard output.",
      messageId: "itgencow001",
      logLevel: LoggingLevel.Warning,
      loggingTags: LoggingTags.ExceptionHandlingTags);
  }
}
