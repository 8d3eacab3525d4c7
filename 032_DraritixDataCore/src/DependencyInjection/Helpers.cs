using Draritix.Basics;

namespace Draritix.Data.Core.DependencyInjection;

/// <summary>
/// Support methods to initialize dependency injection. Use this as an example to write your
/// own initialize method.
/// </summary>
public static class Helpers
{
    private static readonly object LockObject = new();

    private static bool _isRegistered;

    /// <summary>
    /// Registers all known instantiating methods.
    /// </summary>
    /// <param name="owner">Owner of the references.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    public static void Register(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The unlocked check skips taking the lock on every call once registration has finished.
        if (_isRegistered)
        {
            return;
        }

        lock (LockObject)
        {
            // Checked again inside the lock because another thread may have completed registration
            // while this one was waiting.
            if (_isRegistered)
            {
                return;
            }

            ErrorToTrace.Initialize(owner, executionOptions, null);

            TraceUtility.ReinitializeWhenNeeded(
                owner, executionOptions, null, "Register-Core");

            DraritixTrace.WriteLine(
                owner, executionOptions,
                "Register helpers for Core.", "itgenhlp009");

            DependencyInjectionContainer.RegisterType<IDraretroHelper, DraretroHelper>(owner, executionOptions, "Register-Core");

            DraritixTrace.WriteLine(
                owner, executionOptions,
                "Core helpers have been registered.", "itgenhlp010");

            // Set only after all steps succeed, so an exception above leaves registration open to
            // retry on the next call.
            _isRegistered = true;
        }
    }
}
