/*
 * Caches one process-wide Outlook COM application object, taken from the running instance, and
 * hands out its Session. GetApplication uses double-checked locking on a shared static field. When
 * acquisition fails it records a retry time, so callers passing throwError false get null without
 * probing COM again until that time passes. GetApplicationSession reaches GetApplication through a
 * local function, optionally on a separate thread bounded by a timeout. It then turns a missing
 * session into a ValidationException or null. SetApplication overwrites the cached instance
 * directly, without the lock.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using Draritix.Basics;

using Microsoft.Office.Interop.Outlook;

using Exception = System.Exception;

namespace Draritix.Data.Windows.Providers.Office;

/// <summary>
/// Global object reference management for Office.
/// </summary>
public static class OfficeGlobals
{
  public static class Outlook
  {
    /// <summary>
    /// Guards only the first acquisition of the application; reads of an already cached instance
    /// never take it.
    /// </summary>
    private static readonly object _lock = new object();
    /// <summary>
    /// Shared cached instance; null means not yet obtained, or reset after a failure so the next
    /// call probes again.
    /// </summary>
    private static _Application _application;
    /// <summary>
    /// Earliest UTC time at which a non-throwing caller may probe COM again; null means no wait is
    /// pending.
    /// </summary>
    private static DateTime? _retryOn;

    public static _Application GetApplication(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, Boolean throwError = true)
    {
      if (_application == null)
      {
        lock (_lock)
        {
          // Rechecked inside the lock because another thread may have stored the instance while
          // this one waited.
          if (_application == null)
          {
            var now = DateTime.UtcNow;

            Exception caught;

            // The retry window gates only callers passing throwError false; a throwing caller
            // always tries again. Example: a 0x80040401 failure at 10:00:00 sets the retry time to
            // 10:01:00, so a non-throwing call at 10:00:30 returns null at once.
            if (!throwError && _retryOn != null && _retryOn > now)
            {
              return null;
            }

            try
            {
              try
              {
                // The as cast yields null for an object of another type, which then reaches the
                // null branch below with caught still null.
                _application = Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook.Application;
                caught = null;

                _retryOn = null; // Now it's running.
              }
              catch (COMException comException)
              {
                if (comException.ErrorCode == -2147221021)
                {
                  // Operation unavailable: 0x80040401 (Outlook is not (completely) started).
                  _application = null;
                  caught = comException;
                  _retryOn = now + new TimeSpan(0, 1, 0); // In one minute the next check is required.
                }
                else if (comException.ErrorCode == -2147221005)
                {
                  // COM object cannot be instantiated: 0x80040111
                  // This can happen within .NET when the referenced version is not available anymore.
                  // Should not be a problem during normal usage; just check whether reference should be removed from project.
                  _application = null;
                  caught = comException;
                  _retryOn = now + new TimeSpan(0, 1, 0); // In one minute the next check is required.
                }
                else
                {
                  // Any other COM error gets only a five-second window and is rethrown to the
                  // outer catch, which reports it.
                  _retryOn = now + new TimeSpan(0, 0, 5); // In five seconds the next check is required.
                  throw;
                }
              }
            }
            catch (Exception exc)
            {
              // Every exception reaching here, including rethrown COM errors, is reported under a
              // fresh id and then falls through to the null handling instead of propagating.
              manager.HandleUnexpectedException(
                owner,
                executionOptions,
                Uuid7Utility.CreateNew(),
                exc);

              _application = null;
              caught = exc;
            }


            if (_application == null)
            {
              if (throwError)
              {
                // The last caught exception, if any, becomes the inner exception.
                throw new ValidationException(
                  owner,
                  executionOptions,
                  "itgenogl001",
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ogl001_user_message"),
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ogl001_hint"),
                  null,
                  null,
                  caught
                  );
              }
              else
              {
                return null;
              }
            }
          }
        }
      }

      return _application;
    }

    /// <summary>
    /// Owner and options are ignored; passing null clears the cache so the next GetApplication
    /// looks for a running instance again.
    /// </summary>
    public static void SetApplication(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Microsoft.Office.Interop.Outlook.Application application)
    {
      _application = application;
    }

    public static NameSpace GetApplicationSession(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, Boolean throwError = true, long? timeOutMs = null)
    {
      NameSpace session;
      Exception exception;

      // With a timeout the lookup runs on its own thread; session and exception are written by the
      // local function through the closure.
      if (timeOutMs.HasValue)
      {
        session = null;
        exception = null;

        void work()
        {
          (session, exception) = get();
        }

        var t = new Thread(work);
        t.Start();
        var joined = t.Join(TimeSpan.FromMilliseconds(timeOutMs.Value));

        if (!joined)
        {
          t.Abort();

          // A timeout is thrown directly when throwError is set, bypassing the itgenogl002 error
          // below; otherwise it is only stored.
          var timeOutException =
            new DraritixSystemException(
              owner,
              executionOptions,
              innerException: null,
              validationCode: "itgenogl003",
              errorMessage: $"Could not retrieve Outlook application within the allotted time of {timeOutMs:N0} ms.");

          if (throwError)
          {
            throw timeOutException;
          }
          else
          {
            exception = timeOutException;
          }
        }
      }
      else
      {
        (session, exception) = get();
      }

      // A null session yields itgenogl002 carrying the last exception, or null when throwError is
      // false.
      if (session == null)
      {
        if (throwError)
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenogl002",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ogl002_user_message"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ogl002_hint"),
            null,
            null,
            exception
            );
        }
        else
        {
          return null;
        }
      }

      return session;

      (NameSpace, Exception) get()
      {
        NameSpace foundSession;
        Exception caught;

        try
        {
          try
          {
            // throwError is passed on, so GetApplication may throw its own ValidationException;
            // the outer catch reports it and it becomes the inner exception of itgenogl002.
            var application = GetApplication(owner, executionOptions, manager, throwError);
            if (application != null)
            {
              foundSession = application.Session;
              caught = null;
            }
            else
            {
              foundSession = null;
              caught = null;
            }
          }
          catch (COMException com)
          {
            // The cached application is cleared so the next call re-acquires it instead of reusing
            // a dead reference; this case is not reported to the manager.
            if (com.ErrorCode == -2147023174)
            {
              // RPC server unavailable
              _application = null;
              foundSession = null;
              caught = com;
            }
            else
            {
              throw;
            }
          }
        }
        catch (Exception exc)
        {
          // Other failures are reported and returned rather than thrown, leaving the caller to
          // decide.
          manager.HandleUnexpectedException(
            owner,
            executionOptions,
            Uuid7Utility.CreateNew(),
            exc);

          foundSession = null;
          caught = exc;
        }

        return (foundSession, caught);
      }
    }
  }
}
