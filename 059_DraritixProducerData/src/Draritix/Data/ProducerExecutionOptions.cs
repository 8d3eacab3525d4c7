using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Reflection;

#pragma warning disable SA1402
#pragma warning disable SA0001
#pragma warning disable SA1649
#pragma warning disable SA1623

namespace Draritix.Data
{
    /// <summary>
    /// Supplies the shared execution options.
    /// </summary>
    public static class   ProducerExecutionOptions
    {
        /// <summary>
        /// Set only once shared options exist that were built with the IP geo-location library;
        /// until then a full request rebuilds the shared options under the lock.
        /// </summary>
        private static volatile bool                                    _isIpLocationServiceInitialized = false;
        /// <summary>
        /// True once the shared options carry the application name, either because an assembly was
        /// passed when they were built or because application assemblies were already initialized
        /// then, or after the caption was rebound.
        /// </summary>
        private static volatile bool                                    _isApplicationAssemblyAnchored  = false;

        /// <summary>
        /// Serializes building, rebuilding and caption rebinding of the shared options; reads on
        /// the fast paths go through the volatile fields without taking it.
        /// </summary>
        private static readonly object _sharedOptionsLock = new object();

        /// <summary>
        /// Volatile so fast-path readers see a fully published object without taking the lock.
        /// </summary>
        private static volatile Basics.ExecutionOptions? _sharedExecutionOptions;

        /// <summary>
        /// Returns the shared execution options, if already built, without waiting on IP geo-location
        /// or application-assembly discovery.
        /// Safe to call from within component static-ctor chains to register component-version
        /// facts via <c>executionOptions.Assemblies.AddReferencedAssembly(...)</c> without triggering
        /// a circular static-ctor deadlock.
        /// </summary>
        /// <param name="owner">owner of the transaction scoped actions.</param>
        /// <param name="callerMemberName">automatically supplied by the compiler.</param>
        /// <returns>Shared execution options, or the partially-initialised shared options when application detection is still in progress.</returns>
        public static Basics.ExecutionOptions GetExecutionOptionsWithoutWaiting(
            GlobalState                                 owner,
            [CallerMemberName] string?                 callerMemberName = null)
        {
            // Read the field once so the null check and the return use the same instance even if
            // another thread replaces it meanwhile.
            Basics.ExecutionOptions? candidate = _sharedExecutionOptions;

            if (candidate != null)
            {
                // If heavy init is still running, the caller uses the unfinished shared options as-is.
                if (_isApplicationAssemblyAnchored || !Basics.AssemblyInfo.IsInitialized)
                {
                    return candidate;
                }
            }

            // Fall through to the normal path without the IP geo-location lookup, so callers
            // that need shared options are not left with a null.
            return GetExecutionOptions(
                owner:                      owner,
                executionOptionsBase:       null,
                excludeIpV6AddressLookup:   true,
                callerMemberName:           callerMemberName);
        }

        /// <summary>
        /// Returns the execution options for the current execution context.
        /// </summary>
        /// <param name="owner">owner of the transaction scoped actions.</param>
        /// <param name="executionOptionsBase">optionally supplied execution options to alter from (must not be the global ones).</param>
        /// <param name="assembly">Assembly to use for determining diagnostics logging.</param>
        /// <param name="excludeIpV6AddressLookup">do not initialize the IP geo-location library.</param>
        /// <param name="callerMemberName">automatically supplied by the compiler.</param>
        /// <returns>Proper execution options considering common settings and overrides from the data context.</returns>
        public static Basics.ExecutionOptions GetExecutionOptions(
            GlobalState                                 owner,
            Basics.ExecutionOptions?                    executionOptionsBase,
            Assembly?                                   assembly = null,
            bool                                        excludeIpV6AddressLookup = false,
            [CallerMemberName] string?                  callerMemberName = null)
        {
            // Caller-supplied base options are never cached; each such call builds a fresh object
            // and leaves the shared state alone.
            if (executionOptionsBase != null)
            {
                return Basics.ExecutionOptions.GetDefaultExecutionOptions(
                    owner: owner,
                    parent: executionOptionsBase,
                    assembly: assembly,
                    excludeIpV6AddressLookup: excludeIpV6AddressLookup,
                    methodName: callerMemberName);
            }

            // The fast path skips the lock only when the shared options include geo-location and
            // either carry the application name or cannot yet get it.
            Basics.ExecutionOptions?  candidate = _sharedExecutionOptions;

            if (candidate != null && _isIpLocationServiceInitialized)
            {
                // If heavy init isn't complete yet (app name still unknown), fall through
                // so the application name can be set. Otherwise, fast-return.
                if (_isApplicationAssemblyAnchored || !Basics.AssemblyInfo.IsInitialized)
                {
                    // Returned without setting DerivesDiscretionTypes again; that flag was set
                    // when this object last passed through the lock.
                    return candidate;
                }
            }

            // Double-checked: the state is read again here because another thread may have built
            // or rebuilt the options since the unlocked check.
            lock (_sharedOptionsLock)
            {
                // The first builder decides whether geo-location is included; a later call without
                // the exclusion triggers the rebuild below.
                if (_sharedExecutionOptions == null)
                {
                    _sharedExecutionOptions = Basics.ExecutionOptions.GetDefaultExecutionOptions(
                        owner: owner,
                        parent: null,
                        assembly: assembly,
                        excludeIpV6AddressLookup: excludeIpV6AddressLookup,
                        methodName: callerMemberName);

                    // Recorded from the request, so options built with the lookup excluded stay
                    // marked as lacking geo-location.
                    _isIpLocationServiceInitialized =
                        !excludeIpV6AddressLookup;

                    // Also true when an assembly was passed, even if application assemblies are
                    // not yet initialized, so no caption rebind follows for those options.
                    _isApplicationAssemblyAnchored =
                        assembly != null ||
                        Basics.AssemblyInfo.IsInitialized;
                }
                else if (!_isIpLocationServiceInitialized && !excludeIpV6AddressLookup)
                {
                    // The currently cached Basics.ExecutionOptions were built without the IP geo-location library.
                    // Rebuild them now with the IP geo-location library initialized.
                    _sharedExecutionOptions = Basics.ExecutionOptions.GetDefaultExecutionOptions(
                        owner: owner,
                        parent: null,
                        assembly: assembly,
                        excludeIpV6AddressLookup: excludeIpV6AddressLookup,
                        methodName: callerMemberName);

                    // After a rebuild the object is replaced, so callers holding the earlier
                    // instance keep the options without geo-location.
                    _isIpLocationServiceInitialized = true;

                    _isApplicationAssemblyAnchored =
                        assembly != null ||
                        Basics.AssemblyInfo.IsInitialized;
                }

                // Runs on every locked pass until it succeeds, so the name is filled in the first
                // time a caller arrives after application assemblies become ready.
                if (!_isApplicationAssemblyAnchored && Basics.AssemblyInfo.IsInitialized)
                {
                    // Caption may still say "Unknown"/"Unofficial" because the shared cached
                    // execution options object was built before the application assemblies were
                    // initialized. Rebind the caption from the now ready application assembly context.
                    UpdateSharedExecutionOptionsCaption(owner, _sharedExecutionOptions!);
                }

                // Set on every locked pass, including on freshly rebuilt objects, so every shared
                // instance returned from here has it set.
                _sharedExecutionOptions!.DerivesDiscretionTypes =
                    true;

                return _sharedExecutionOptions;
            }
        }

        /// <summary>
        /// Mutates the shared object in place, so holders of the same instance also see the new
        /// name and version; called only under the lock.
        /// </summary>
        private static void UpdateSharedExecutionOptionsCaption(GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            // Only placeholder or empty names are replaced; a name already set is kept.
            if (string.IsNullOrEmpty(executionOptions.GuiModuleName)
                || executionOptions.GuiModuleName == "Unknown")
            {
                executionOptions.GuiModuleName = Draritix.Basics.Application.GetApplicationName(owner, executionOptions);
            }

            // Ordinal prefix match, so any version string beginning with "Unofficial" counts as a
            // placeholder.
            if (string.IsNullOrEmpty(executionOptions.GuiModuleVersion)
                || executionOptions.GuiModuleVersion.StartsWith("Unofficial", StringComparison.Ordinal))
            {
                executionOptions.GuiModuleVersion = Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions);
            }

            // Set even when neither caption changed, so the rebind runs at most once per shared
            // options state.
            _isApplicationAssemblyAnchored = true;

            DraritixTrace.WriteLine(owner, executionOptions, $"Named the application '{executionOptions.GuiModuleName} {executionOptions.GuiModuleVersion}' on the shared execution options, which were built before the application assembly was known.", "itgenpeo001");
        }

        /// <summary>
        /// Sets the language for a shared execution options.
        /// </summary>
        /// <param name="owner">owner of the transaction scoped actions.</param>
        /// <param name="executionOptions">Execution options which contains additional context data.</param>
        /// <param name="languageCode">Language code to use.</param>
        public static void SetLanguageCode(
            GlobalState                             owner,
            Basics.ExecutionOptions            executionOptions,
            string                                  languageCode)
        {
            // If no shared options exist yet, nothing is changed: neither the passed options nor
            // the translations get the new language.
            Basics.ExecutionOptions? candidate = _sharedExecutionOptions;

            if (candidate != null)
            {
                // The shared object is changed in place, so every holder of it switches language,
                // not only this caller.
                candidate.GuiLanguage =
                    languageCode;

                executionOptions.GuiLanguage =
                    languageCode;

                // Translations are switched after both options objects carry the new code.
                Producer.Data.DataContext
                    .GetCurrent(owner, executionOptions)
                    .Translations.SetLanguageCode(owner, executionOptions, languageCode);
            }
        }
    }
}
