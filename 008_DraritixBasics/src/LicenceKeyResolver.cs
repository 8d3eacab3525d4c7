using System;
using System.Collections.Generic;


namespace Draritix.Basics
{
    /// <summary>
    /// Resolves the licence key from all sources in a defined order.
    /// </summary>
    /// <remarks>
    /// Sources that are not available are not an error.
    /// </remarks>
    public static class LicenceKeyResolver
    {
        /// <summary>
        /// Name of the deprecated environment variable, kept for downwards compatibility.
        /// </summary>
        public const string DEPRECATED_ENVIRONMENT_VARIABLE_LICENSE_KEY = "DRARITIX_LICENSE_KEY";

        /// <summary>
        /// Chooses the licence key from an ordered list of candidate sources.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sourcesInPrecedenceOrder">The sources in the required order of precedence. Returns no
        /// candidate when the source produced nothing.</param>
        /// <returns>The first source with a licence key; otherwise null.</returns>
        public static LicenceKeyCandidate Choose(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<Func<LicenceKeyCandidate>> sourcesInPrecedenceOrder)
        {
            // Sources run lazily in the given order, so a later source is never evaluated once an
            // earlier one yields a key. An empty sequence returns null.
            foreach (var source in sourcesInPrecedenceOrder)
            {
                var candidate = source();

                // A source that yields no candidate or an empty key counts as unavailable, not as
                // an error, so the next source is tried.
                if (candidate == null || string.IsNullOrEmpty(candidate.Key))
                {
                    continue;
                }

                // Registered before any log line is written so that later output can treat the key
                // value as secret.
                SecurityUtility.RegisterSecretValue(candidate.Key);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Use the licence key from " + Describe(candidate) + ".",
                    "itgenlkr002",
                    loggingLevel: LoggingLevel.Debug,
                    loggingDetails: LoggingTags.License);

                // Only the command-line origin warns; the chosen candidate is still returned, so
                // the warning never blocks the key.
                if (candidate.Origin == LicenceKeyOrigin.CommandLine)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "The licence key was given on the command line, where every user of this host can read "
                        + "it in the process list. Use the environment variable DRARITIX_LICX_KEY or a licence file instead.",
                        "itgenlkr001",
                        loggingLevel: LoggingLevel.Warning,
                        loggingDetails: LoggingTags.License);
                }

                return candidate;
            }

            return null;
        }

        /// <summary>
        /// Describes the origin of a candidate for logging. Never uses the key value itself.
        /// </summary>
        public static string Describe(LicenceKeyCandidate candidate)
        {
            switch (candidate.Origin)
            {
                case LicenceKeyOrigin.CommandLine:
                    return "the command line";

                case LicenceKeyOrigin.Environment:
                    // A null detail falls back to the current variable name, so an Environment
                    // candidate built without detail still logs a name.
                    return "the environment variable " + (candidate.OriginDetail ?? "DRARITIX_LICX_KEY");

                case LicenceKeyOrigin.File:
                    return "the licence file '" + candidate.OriginDetail + "'";

                case LicenceKeyOrigin.UserSettings:
                    return "the user settings '" + candidate.OriginDetail + "'";

                // Any origin not listed, including one added to the enum later, logs as "no
                // source" rather than throwing.
                default:
                    return "no source";
            }
        }

        /// <summary>
        /// Reads the licence key from the environment, including the deprecated variable.
        /// </summary>
        public static LicenceKeyCandidate ReadFromEnvironment(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                var licenceKeyText = LicenseUtility.GetForcedLicenseKey(owner, executionOptions);

                // The current variable wins; the deprecated one is read only when this yields
                // nothing, so both set means no deprecation warning.
                if (!string.IsNullOrEmpty(licenceKeyText))
                {
                    return new LicenceKeyCandidate(licenceKeyText, LicenceKeyOrigin.Environment, "DRARITIX_LICX_KEY");
                }

                var deprecatedLicenceKeyText = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
                    owner,
                    executionOptions,
                    DEPRECATED_ENVIRONMENT_VARIABLE_LICENSE_KEY);

                // Whitespace-only counts as unset here, while the current variable above only
                // skips null or empty text.
                if (string.IsNullOrWhiteSpace(deprecatedLicenceKeyText))
                {
                    return null;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The environment variable " + DEPRECATED_ENVIRONMENT_VARIABLE_LICENSE_KEY
                    + " is deprecated and will be removed. Use DRARITIX_LICX_KEY.",
                    "itgenlkr003",
                    loggingLevel: LoggingLevel.Warning,
                    loggingDetails: LoggingTags.License);

                // The deprecated value goes through key extraction, while the current variable's
                // text is used as returned.
                return new LicenceKeyCandidate(
                    LicenseUtility.ExtractLicenseKeyFromText(owner, executionOptions, deprecatedLicenceKeyText),
                    LicenceKeyOrigin.Environment,
                    DEPRECATED_ENVIRONMENT_VARIABLE_LICENSE_KEY);
            }
            catch (ValidationException exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The licence key in the environment is not usable and is skipped: " + exception.Message,
                    "itgenlkr004",
                    loggingLevel: LoggingLevel.Warning,
                    loggingDetails: LoggingTags.License);

                // A failing environment value makes this source yield nothing, so Choose falls
                // through to the next source instead of aborting.
                return null;
            }
        }
    }
}
