using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// Bootstrapping of the Draritix engine to access the discovery settings, the license information
    /// and the version of the application.
    /// </summary>
    public static class DriveRuntime
    {
        /// <summary>
        /// The application assembly registered with the engine; this assembly when not set.
        /// </summary>
        public static Assembly ApplicationAssembly { get; set; }

        /// <summary>
        /// The local file where instantly usable databases are persisted.
        /// </summary>
        public static string DiscoverySettingsFileNamePath
        {
            get
            {
                // The engine state behind ge is created only once, on first access.
                // ApplicationAssembly must therefore be set before any of these properties is
                // first read; setting it later has no effect.
                return SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(ge.Value.Item1, ge.Value.Item2);
            }
        }

        /// <summary>
        /// Does any discovery settings file exist?
        /// </summary>
        public static bool AnyDiscoverySettingsFileExists
        {
            get
            {
                return SerializableDefinedDatabases.SearchSettingsFilesInFolder(ge.Value.Item1, ge.Value.Item2, Draritix.Basics.Helpers.Environment.GetDatabasesFolder(ge.Value.Item1, ge.Value.Item2), null).Any(SerializableDefinedDatabases.IsDiscoveryFile);
            }
        }

        /// <summary>
        /// An irreversible fingerprint of the application key used for the license discovery; the
        /// key itself is never exposed. Null when no application key is configured.
        /// </summary>
        public static string LicenseKeyFingerprint
        {
            get
            {
                // Choose is given null as its third argument; when no key is chosen, the
                // null-conditional access turns the result into null.
                var licenseKey =
                    DriveLicenseKeys.Choose(ge.Value.Item1, ge.Value.Item2, null)?.Key;

                // SHA-256 over the UTF-8 bytes, written as 64 uppercase hex characters. The same
                // key always gives the same fingerprint, and the key cannot be read back from it.
                return
                    string.IsNullOrEmpty(licenseKey)
                    ? null
                    : Convert.ToHexString(
                        SHA256.HashData(Encoding.UTF8.GetBytes(licenseKey)));
            }
        }

        /// <summary>
        /// The icon of the license module in the license catalog of the application, if any.
        /// </summary>
        public static string LicenseModuleIconUrl(string licenseModule)
        {
            // Reads from the separate lightweight state, so looking up an icon does not start the
            // full bootstrap with its registrations.
            var dictionary =
                LicenseConstants.GetLicenseModules(licenseModules.Value.Item1, licenseModules.Value.Item2);

            // An unknown module and a module without an icon both give null.
            return
                dictionary.TryGetValue(licenseModule, out var value)
                && !string.IsNullOrEmpty(value.IconUrl)
                ? value.IconUrl
                : null;
        }

        /// <summary>
        /// The version of the running application, e.g. '25.2.81.0'.
        /// </summary>
        public static string RunningVersion
        {
            get
            {
                return Application.GetApplicationVersionShort(ge.Value.Item1, ge.Value.Item2);
            }
        }

        /// <summary>
        /// With the default Lazy mode the bootstrap runs once even under concurrent access; if the
        /// factory throws, that exception is cached and rethrown on every later access.
        /// </summary>
        private static readonly Lazy<(GlobalState, ExecutionOptions)> ge =
            new Lazy<(GlobalState, ExecutionOptions)>(() =>
            {
                return
                    Bootstrap(
                        ApplicationAssembly
                        ?? typeof(DriveRuntime).Assembly);
            });

        /// <summary>
        /// A lightweight engine state for reading the license catalog.
        /// </summary>
        private static readonly Lazy<(GlobalState, ExecutionOptions)> licenseModules =
            new Lazy<(GlobalState, ExecutionOptions)>(() =>
            {
                var gs = GlobalState.ForAuto();

                return (gs, ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(gs, "itgendrv001"));
            });

        /// <summary>
        /// Bootstrapping of the Draritix engine.
        /// </summary>
        public static (GlobalState, ExecutionOptions) Bootstrap(Assembly applicationAssembly)
        {
            var gs = GlobalState.ForAuto();

            var eo =
                ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(
                    gs
                    , "itgendrv001"
                    );

            // The core registrations come first; the drive-specific helpers below are then
            // registered under the DriveRuntime name.
            Draritix.Data.Core.DependencyInjection.Helpers.Register(gs, eo);

            DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(
                gs
                , eo
                , nameof(DriveRuntime)
                );

            DependencyInjectionContainer.RegisterType<IStateHelper, SharedStateHelper>(
                gs
                , eo
                , nameof(DriveRuntime)
                );

            DependencyInjectionContainer.RegisterType<IScriptingHelper, DesktopScriptingHelper>(
                gs
                , eo
                , nameof(DriveRuntime)
                );

            // The factory closes over gs and eo, so the translations helper is bound to this
            // bootstrap state.
            DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(
                gs
                , eo
                , nameof(DriveRuntime)
                , () => new SharedTranslationsHelper(gs, eo)
                );

            // This assembly determines which application version RunningVersion reports.
            AssemblyInfo.SetApplicationAssembly(
                gs
                , eo
                , applicationAssembly
                );

            // The returned options are default options derived from the bootstrapping options, not
            // eo itself.
            return (
                gs
                , ExecutionOptions.GetDefaultExecutionOptions(gs, eo, isTemporary: false)
                );
        }
    }
}
