using System;
using Microsoft.Win32;

#nullable enable

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// What has been memorized of the last the databases discovery.
    /// </summary>
    public sealed class DriveDiscoveryState
    {
        /// <summary>The number of discoveries which have been run.</summary>
        ///
        /// <remarks>
        /// <c>zero</c> if the databases have not been discovered at all.
        /// </remarks>
        public int NumberOfDiscoveries { get; set; }

        /// <summary>The version of the databases discovery protocol.</summary>
        public int VersionLastDiscovery { get; set; }

        /// <summary>The version of the application of the last discovery.</summary>
        public string? SoftwareVersionLastDiscovery { get; set; }

        /// <summary>The date/time (UTC) of the last discovery.</summary>
        public DateTime DateLastTimeDiscoveryUtc { get; set; }

        /// <summary>
        /// The fingerprint of the license key of the last discovery.
        ///
        /// <c>null</c> if none.
        /// </summary>
        public string? LicenseKeyFingerprintLastDiscovery { get; set; }

        /// <summary>
        /// Remember that a discovery has just been run.
        /// </summary>
        public void Memorize(
            string softwareVersion,
            DateTime nowUtc,
            string? licenseKeyFingerprint = null)
        {
            // The fingerprint is always overwritten, also with null, so the next Decide compares
            // against exactly this key.
            LicenseKeyFingerprintLastDiscovery = licenseKeyFingerprint;
            NumberOfDiscoveries++;
            // The current protocol version is stored, not a passed-in one.
            VersionLastDiscovery = DiscoveryPolicy.ProtocolVersion;
            SoftwareVersionLastDiscovery = softwareVersion;
            DateLastTimeDiscoveryUtc = nowUtc;
        }
    }

    /// <summary>
    /// The kind of discovery asked for by the policy.
    /// </summary>
    public enum DiscoveryNeed
    {
        /// <summary>The databases are discovered without asking.</summary>
        Run,

        /// <summary>The databases are discovered after asking the user.</summary>
        AskThenRun,

        /// <summary>The databases are not discovered.</summary>
        None
    }

    /// <summary>What was decided, and why.</summary>
    public sealed record DiscoveryDecision(DiscoveryNeed Need, string Reason);

    /// <summary>
    /// Decides whether the databases need to be discovered.
    /// </summary>
    public static class DiscoveryPolicy
    {
        /// <summary>
        /// The version of the discovery protocol.
        /// </summary>
        public const int ProtocolVersion = 4;

        /// <summary>After how many days a discovery must be run again.</summary>
        public const int IntervalDays = 90;

        /// <summary>The decision.</summary>
        public static DiscoveryDecision Decide(
            DriveDiscoveryState state,
            bool anyDiscoveryFileExists,
            Func<int> numberOfDefinedDatabases,
            string runningVersion,
            DateTime nowUtc,
            string? licenseKeyFingerprint = null)
        {
            // The checks are ordered and the first match wins and sets the reason. Only the age
            // rule asks the user; every other rule runs without asking.
            if (state.NumberOfDiscoveries == 0)
            {
                return new DiscoveryDecision(
                    DiscoveryNeed.Run,
                    "It is the first discovery of the product installation.");
            }

            if (!anyDiscoveryFileExists)
            {
                return new DiscoveryDecision(
                    DiscoveryNeed.Run,
                    "No file with discovered databases exists yet.");
            }

            // Two nulls are equal. A key added or removed since the last discovery counts as a
            // change.
            if (!string.Equals(
                    licenseKeyFingerprint,
                    state.LicenseKeyFingerprintLastDiscovery,
                    StringComparison.Ordinal))
            {
                return new DiscoveryDecision(
                    DiscoveryNeed.Run,
                    "The license key differs from the one of the last discovery; the key decides "
                    + "which drivers discovery finds.");
            }

            // Only an older stored protocol triggers this; a newer one passes on.
            if (state.VersionLastDiscovery < ProtocolVersion)
            {
                return new DiscoveryDecision(
                    DiscoveryNeed.Run,
                    $"The version of the auto discovery has changed from "
                    + $"{state.VersionLastDiscovery:N0} to {ProtocolVersion:N0}.");
            }

            // The delegate runs only when all earlier rules passed, so counting the defined
            // databases is skipped when they already decide.
            if (numberOfDefinedDatabases() == 0)
            {
                return new DiscoveryDecision(
                    DiscoveryNeed.Run,
                    "There are no databases defined.");
            }

            // The interval is strictly exceeded: a discovery exactly 90 days ago does not yet ask.
            // nowUtc must be UTC like the stored value, because DateTime compares ticks regardless
            // of Kind.
            if (state.DateLastTimeDiscoveryUtc < nowUtc.AddDays(-IntervalDays))
            {
                return new DiscoveryDecision(
                    DiscoveryNeed.AskThenRun,
                    $"The last discovery was run on {state.DateLastTimeDiscoveryUtc:u}, "
                    + $"which is longer than {IntervalDays:N0} days ago.");
            }

            // An unparsable or missing version on either side runs discovery. Parsed versions run
            // it only when major, minor or build rises. A revision-only change or a downgrade ends
            // in None.
            if (runningVersion != state.SoftwareVersionLastDiscovery)
            {
                Version? previous,
                    current;

                bool parsedPrevious = Version.TryParse(
                    state.SoftwareVersionLastDiscovery,
                    out previous);

                bool parsedCurrent = Version.TryParse(
                    runningVersion,
                    out current);

                if (!parsedPrevious
                    || !parsedCurrent
                    || previous == null
                    || current == null)
                {
                    return new DiscoveryDecision(
                        DiscoveryNeed.Run,
                        $"The application version has changed from "
                        + $"{state.SoftwareVersionLastDiscovery} to {runningVersion}.");
                }

                if (previous.Major < current.Major
                    || (previous.Major == current.Major && previous.Minor < current.Minor)
                    || (previous.Major == current.Major
                        && previous.Minor == current.Minor
                        && previous.Build < current.Build))
                {
                    return new DiscoveryDecision(
                        DiscoveryNeed.Run,
                        $"The application version has increased from "
                        + $"{state.SoftwareVersionLastDiscovery} to {runningVersion}.");
                }
            }

            return new DiscoveryDecision(
                DiscoveryNeed.None,
                "Discovery is not required.");
        }
    }
}
