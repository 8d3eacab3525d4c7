/*
 * Registers the Web Core helpers for state, environment, scripting and translations in the
 * DependencyInjectionContainer, with one public method for each of four state modes. Every method
 * first runs the data-core registration, then uses double-checked locking on its own static flag
 * and lock object, so its block runs once even when several threads call it. Inside that block it
 * builds four factory lambdas that capture the call's arguments and the content root path, and
 * registers them under an instance identifier. It traces a failure if any registration did not
 * report success, then sets the flag. The modes differ only in the state helper type, its
 * constructor arguments and, for state per session, the identifier.
 */
using System;
using Draritix.Basics;
using Draritix.Data.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Draritix.Web.Core.DependencyInjection
{
  /// <summary>
  /// Helpers for initializing the web core within an ASP.NET Core context.
  /// </summary>
  public static class Helpers
  {
    /// <summary>
    /// Carry out the initializations necessary for all implementations of the Web Core interfaces.
    /// </summary>
    public static void RegisterWithStatePerSession(
      GlobalState            owner,
      ExecutionOptions       executionOptions,
      IHttpContextAccessor   httpContextAccessor,
      IHostEnvironment       env,
      Action
        <
          GlobalState,
          ExecutionOptions,
          String,
          Guid,
          HttpContext,
          AspNetCoreSessionVariables
        > onSessionStart,
      Func
        <
          GlobalState,
          ExecutionOptions,
          String,
          AspNetCoreSessionVariables,
          System.Threading.Tasks.Task
        > onSessionEnd,
      Func
        <
          GlobalState,
          ExecutionOptions,
          String,
          AspNetCoreSessionVariables,
          bool
        > onValidateSessionInUse,
        int? sessionExpirationTimeMinutes
    )
    {
      // Runs on every call, outside the once-only guard below, so repeated calls of this method
      // still reach the data-core registration even after the web helpers are registered.
      Data.Core.DependencyInjection.Helpers.Register( owner, executionOptions );

      // Unlocked first check: once registration has run, later calls skip the lock entirely.
      if ( !isRegisteredStatePerSession )
      {
        // Makes concurrent first callers wait. This lock object is used only by this method, so
        // registering another mode is never blocked by it.
        lock ( registerStatePerSessionLock )
        {
          // Second check under the lock: a thread that waited while another thread registered
          // finds the flag set and skips, so the four registrations run only once.
          if ( !isRegisteredStatePerSession )
          {
            // Traced before any registration, so the log shows that the attempt started even if a
            // later step throws.
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              "Register environment helper for Draritix Web Core with state per session.",
              "itgenhlr001"
            );

            // This identifier is specific to state per session, while the other three modes share
            // "Draritix.Web.Core.Helpers".
            var instanceIdentifier           = "Draritix.Web.Core.Helpers.StatePerSession";
            // Read once and captured by the environment and scripting factories, so both are built
            // with the same content root.
            var webPath                      = env.ContentRootPath;

            ////
            // This pattern hides the spaghetti code in controllers.
            // Successive middlewares can add their custom state.
            //
            var stateHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IStateHelper,
                AspNetCoreSessionStateHelper
              >
              (
                owner,
                executionOptions,
                instanceIdentifier,
                () => new AspNetCoreSessionStateHelper
                (
                  httpContextAccessor,
                  onSessionStart,
                  onSessionEnd,
                  onValidateSessionInUse,
                  sessionExpirationTimeMinutes
                )
              );

            // The environment, scripting and translation registrations are identical in all four
            // modes; only the state helper above differs between them.
            var environmentHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IEnvironmentHelper,
                  AspNetCoreEnvironmentHelper
              >
              (
                owner,
                executionOptions,
                instanceIdentifier,
                () => new AspNetCoreEnvironmentHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // Each RegisterType call returns a result whose IsRegistered is checked below. A
            // result that reports failure does not stop the remaining registrations from being
            // attempted.
            var scriptingHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IScriptingHelper,
                  AspNetCoreScriptingHelper
              >
              (
                owner,
                executionOptions,
                instanceIdentifier,
                () => new AspNetCoreScriptingHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // This factory gets only owner and execution options; it needs no content root or HTTP
            // context accessor.
            var translationHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                ITranslationsHelper,
                  AspNetCoreTranslationsHelper
              >
              (
                owner,
                executionOptions,
                instanceIdentifier,
                () => new AspNetCoreTranslationsHelper
                (
                  owner, executionOptions
                )
              );

            // All four registrations must succeed. Because each is compared with true, only an
            // explicit true counts as success, and any other value marks the whole registration as
            // failed.
            var isRegistered = environmentHelperTry.IsRegistered == true &&
                               stateHelperTry.IsRegistered       == true &&
                               scriptingHelperTry.IsRegistered   == true &&
                               translationHelperTry.IsRegistered == true;

            // Written only when at least one registration failed. It carries the
            // dependency-injection tags so the failure can be filtered in the trace output.
            DraritixTrace.WriteLineIf
            (
              owner,
              executionOptions,
              condition: !isRegistered,
              "Dependency injection in Web Core for State per Session failed.",
              "itgenhlr011",
              tags: LoggingTags.DependencyInjectionTags
            );

            // Traced whether or not registration succeeded, so this line alone does not prove
            // success; look for the failure message above it.
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              "Environment helpers have been registered for Draritix Web Core with state per session.",
              "itgenhlr002"
            );

            // Set last, and set even when isRegistered is false, so a failed attempt is not
            // retried by later calls in this process.
            isRegisteredStatePerSession = true;
          }
        }
      }
    }

    /// <summary>
    /// Once true, RegisterWithStatePerSession skips its registrations; nothing in this class resets
    /// the flag.
    /// </summary>
    private static bool            isRegisteredStatePerSession = false;
    /// <summary>
    /// Dedicated to the state-per-session guard, so its registration never contends with the other
    /// modes.
    /// </summary>
    private static readonly object registerStatePerSessionLock = new object();

    /// <summary>
    /// Carry out the initializations necessary for all implementations of the Web Core interfaces.
    /// </summary>
    public static void RegisterWithStatePerUser(
      GlobalState           owner,
      ExecutionOptions      executionOptions,
      IHttpContextAccessor  httpContextAccessor,
      IHostEnvironment      env,
      Action
        <
          GlobalState,
          ExecutionOptions,
          String,
          Guid,
          HttpContext,
          AspNetCoreSessionVariables
        > onSessionStart,
      Func
        <
          GlobalState,
          ExecutionOptions,
          String,
          AspNetCoreSessionVariables,
          System.Threading.Tasks.Task
        > onSessionEnd,
      Func
        <
          GlobalState,
          ExecutionOptions,
          String,
          AspNetCoreSessionVariables,
          bool
        > onValidateSessionInUse,
      int? sessionExpirationTimeMinutes
    )
    {
      // Same data-core step as in the other modes, run on every call before the guard.
      Data.Core.DependencyInjection.Helpers.Register( owner, executionOptions );

      // Independent of the other three flags: having registered another mode does not stop this
      // one from registering.
      if ( !isRegisteredStatePerUser )
      {
        // Serializes the first concurrent callers of the per-user mode only.
        lock ( registerStatePerUserLock )
        {
          // Rechecked under the lock so that threads which queued behind the first caller do not
          // register a second time.
          if ( !isRegisteredStatePerUser )
          {
            // Start marker for the per-user registration, written only by the thread that actually
            // registers.
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              "Register state and environment helpers for Draritix Web Core with state per user.",
              "itgenhlr003"
            );

            // This identifier is shared with the custom-session and global modes.
            String instanceIdentifier = "Draritix.Web.Core.Helpers";
            // Captured by the environment and scripting factories below, like in the other modes.
            var    webPath            = env.ContentRootPath;

            ////
            // This pattern hides the spaghetti code in controllers.
            // Successive middlewares can add their custom state.
            //
            var stateHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IStateHelper,
                AspNetCoreUserStateHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreUserStateHelper
                (
                  httpContextAccessor,
                  onSessionStart,
                  onSessionEnd,
                  onValidateSessionInUse,
                  sessionExpirationTimeMinutes
                )
              );

            // The environment helper receives the content root captured above.
            var environmentHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IEnvironmentHelper,
                  AspNetCoreEnvironmentHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreEnvironmentHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // Built from the same owner, execution options and content root as the environment
            // helper.
            var scriptingHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IScriptingHelper,
                  AspNetCoreScriptingHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreScriptingHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // The translations factory takes no path.
            var translationHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                ITranslationsHelper,
                  AspNetCoreTranslationsHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreTranslationsHelper
                (
                  owner, executionOptions
                )
              );

            // Success only if every one of the four results reports an explicit true.
            var isRegistered = environmentHelperTry.IsRegistered == true &&
                               stateHelperTry.IsRegistered       == true &&
                               scriptingHelperTry.IsRegistered   == true &&
                               translationHelperTry.IsRegistered == true;

            // Its own code distinguishes a per-user failure from the other modes' failures.
            DraritixTrace.WriteLineIf
            (
              owner,
              executionOptions,
              condition: !isRegistered,
              "Dependency injection in Web Core for State per User failed.",
              "itgenhlr012",
              tags: LoggingTags.DependencyInjectionTags
            );

            // Written unconditionally, even after the failure message above.
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              "State and environment helpers have been registered for Draritix Web Core with state per user.",
              "itgenhlr004"
            );

            // Marks the per-user mode as done even if registration failed, so a later call with
            // different callbacks has no effect.
            isRegisteredStatePerUser = true;
          }
        }
      }
    }

    /// <summary>
    /// Guard flag for RegisterWithStatePerUser; it starts false and is only ever set to true.
    /// </summary>
    private static bool            isRegisteredStatePerUser = false;
    /// <summary>
    /// Lock used only by RegisterWithStatePerUser's double-checked guard.
    /// </summary>
    private static readonly object registerStatePerUserLock = new object();

    /// <summary>
    /// Carry out the initializations necessary for all implementations of the Web Core interfaces.
    /// </summary>
    public static void RegisterWithCustomStatePerSession(
      GlobalState                                      owner,
      ExecutionOptions                                 executionOptions,
      IHttpContextAccessor                             httpContextAccessor,
      IHostEnvironment                                 env,
      Func<GlobalState, ExecutionOptions, string> customSessionIdResolver,
      Action<GlobalState, ExecutionOptions, String, Guid, HttpContext, AspNetCoreSessionVariables>           onSessionStart,
      Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, System.Threading.Tasks.Task>     onSessionEnd,
      Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, bool>                            onValidateSessionInUse,
      int? sessionExpirationTimeSeconds,
      Action<GlobalState, ExecutionOptions, String, string, object>                                            setValidator,
      Func<Microsoft.AspNetCore.Http.HttpContext, bool>                                                        sessionAvailability = null
    )
    {
      // Unlike the other session modes, this one takes its expiration in seconds and adds a
      // session-id resolver, a setValidator callback and an optional sessionAvailability check.
      // All of these are passed unchanged to the custom state helper, and the data-core step still
      // runs first on every call.
      Data.Core.DependencyInjection.Helpers.Register( owner, executionOptions );

      // Unlocked check on this mode's own flag, so repeated calls return quickly.
      if ( !isRegisteredCustomStatePerSession )
      {
        // Only callers of the custom-session mode wait on this lock.
        lock ( registerCustomStatePerSessionLock )
        {
          // Rechecked after acquiring the lock, because another thread may have finished
          // registering while this one waited.
          if ( !isRegisteredCustomStatePerSession )
          {
            // A delegate's default is null, so this only picks which trace message to write: with
            // or without a custom validator. The N0 format adds group separators, so 1800 appears
            // as "1,800" under an English culture, and a null expiration prints as an empty
            // string.
            if ( onValidateSessionInUse != default )
              DraritixTrace.WriteLine
              (
                owner,
                executionOptions,
                $"Register environment helper for Draritix Web Core with state per session (expiration time {sessionExpirationTimeSeconds:N0} seconds plus custom Validate Session In Use).",
                "itgenhlr005"
              );
            else
              DraritixTrace.WriteLine
              (
                owner,
                executionOptions,
                $"Register environment helper for Draritix Web Core with state per session (expiration time {sessionExpirationTimeSeconds:N0} seconds).",
                "itgenhlr006"
              );

            // Shares its identifier with the per-user and global modes, not with state per
            // session.
            String instanceIdentifier = "Draritix.Web.Core.Helpers";
            // The content root is read once and captured by the factories that need a path.
            var    webPath            = env.ContentRootPath;

            ////
            // This pattern hides the spaghetti code in controllers.
            // Successive middlewares can add their custom state.
            //
            var stateHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IStateHelper,
                AspNetCoreCustomStateHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreCustomStateHelper
                (
                  httpContextAccessor,
                  customSessionIdResolver,
                  onSessionStart,
                  onSessionEnd,
                  onValidateSessionInUse,
                  sessionExpirationTimeSeconds,
                  setValidator,
                  sessionAvailability
                )
              );

            // The environment helper is registered the same way as in the other modes.
            var environmentHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IEnvironmentHelper,
                  AspNetCoreEnvironmentHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreEnvironmentHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // The scripting helper gets the same content root as the environment helper.
            var scriptingHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IScriptingHelper,
                  AspNetCoreScriptingHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreScriptingHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // The translations helper is constructed from owner and execution options only.
            var translationHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                ITranslationsHelper,
                  AspNetCoreTranslationsHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreTranslationsHelper
                (
                  owner, executionOptions
                )
              );

            // A single false or non-true result among the four makes the whole registration count
            // as failed.
            var isRegistered = environmentHelperTry.IsRegistered == true &&
                               stateHelperTry.IsRegistered       == true &&
                               scriptingHelperTry.IsRegistered   == true &&
                               translationHelperTry.IsRegistered == true;

            // The failure trace is written only if at least one registration failed.
            DraritixTrace.WriteLineIf
            (
              owner,
              executionOptions,
              condition: !isRegistered,
              "Dependency injection in Web Core for Custom State per Session failed.",
              "itgenhlr013",
              tags: LoggingTags.DependencyInjectionTags
            );

            // Same text as the state-per-session message but with its own code, so only the code
            // tells the two modes apart in a log.
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              "Environment helpers have been registered for Draritix Web Core with state per session.",
              "itgenhlr007"
            );

            // Set whether or not registration succeeded, so later calls never re-run the block
            // with new callbacks.
            isRegisteredCustomStatePerSession = true;
          }
        }
      }
    }

    /// <summary>
    /// Guard flag for RegisterWithCustomStatePerSession.
    /// </summary>
    private static bool            isRegisteredCustomStatePerSession = false;
    /// <summary>
    /// Lock object private to the custom-session guard.
    /// </summary>
    private static readonly object registerCustomStatePerSessionLock = new object();

    /// <summary>
    /// Carry out the initializations necessary for all implementations of the state management and environment helper interfaces.
    /// </summary>
    public static void RegisterWithGlobalState(GlobalState      owner
                                              ,ExecutionOptions executionOptions
                                              ,IHostEnvironment env
                                               )
    {
      // The data-core registration still runs on every call, even though this mode needs no HTTP
      // context.
      Data.Core.DependencyInjection.Helpers.Register( owner, executionOptions );

      // Fast path: skips the lock once global state has been registered.
      if ( !isRegisteredGlobalState )
      {
        // Global-state registration has its own lock, separate from the session and user modes.
        lock ( registerGlobalStateLock )
        {
          // Inner check so that only the first thread through the lock registers.
          if ( !isRegisteredGlobalState )
          {
            // Written once, by the registering thread only.
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              "Register state and environment helpers for Draritix Web Core with global state.",
              "itgenhlr008"
            );

            // This is the identifier the per-user and custom-session modes also use.
            String instanceIdentifier = "Draritix.Web.Core.Helpers";
            // Used only by the environment and scripting factories here.
            var    webPath            = env.ContentRootPath;

            // Unlike the session and user modes, this state helper is built from owner and
            // execution options alone, with no callbacks or expiration time.
            var stateHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IStateHelper,
                AspNetCoreGlobalStateHelper
              >
              (
                owner,
                executionOptions,
                instanceIdentifier,
                () => new AspNetCoreGlobalStateHelper
                (
                  owner, executionOptions
                )
              );

            // The environment registration is unchanged from the other modes and uses the captured
            // content root.
            var environmentHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IEnvironmentHelper,
                AspNetCoreEnvironmentHelper
              >
              (
                owner,
                executionOptions,
                instanceIdentifier,
                () => new AspNetCoreEnvironmentHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // The scripting helper is built with the same three arguments as in every other mode.
            var scriptingHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                IScriptingHelper,
                AspNetCoreScriptingHelper
              >
              (
                owner,
                executionOptions,
                instanceIdentifier,
                () => new AspNetCoreScriptingHelper
                (
                  owner, executionOptions, webPath
                )
              );

            // The translations registration is identical to the other modes.
            var translationHelperTry =
              DependencyInjectionContainer.RegisterType
              <
                ITranslationsHelper,
                  AspNetCoreTranslationsHelper
              >
              ( owner, executionOptions,
                instanceIdentifier,
                () => new AspNetCoreTranslationsHelper
                (
                  owner, executionOptions
                )
              );

            // All four results must be an explicit true for isRegistered to hold.
            var isRegistered = environmentHelperTry.IsRegistered == true &&
                               stateHelperTry.IsRegistered       == true &&
                               scriptingHelperTry.IsRegistered   == true &&
                               translationHelperTry.IsRegistered == true;

            // Traced only on failure, with the dependency-injection tags.
            DraritixTrace.WriteLineIf
            (
              owner,
              executionOptions,
              condition: !isRegistered,
              "Dependency injection in Web Core for Global State failed.",
              "itgenhlr014",
              tags: LoggingTags.DependencyInjectionTags
            );

            // Written regardless of the outcome above.
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              "State and environment helpers have been registered for Draritix Web Core with global state.",
              "itgenhlr009"
            );

            // Set even after a failed registration, so this mode is never attempted again in the
            // process.
            isRegisteredGlobalState = true;
          }
        }
      }
    }

    /// <summary>
    /// Guard flag for RegisterWithGlobalState; once true, that method only repeats the data-core
    /// step.
    /// </summary>
    private static bool            isRegisteredGlobalState = false;
    /// <summary>
    /// Lock object used only by RegisterWithGlobalState.
    /// </summary>
    private static readonly object registerGlobalStateLock = new object();

  }
}
