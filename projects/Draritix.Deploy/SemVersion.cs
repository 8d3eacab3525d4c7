// Draritix.Deploy.Semver.SemVersion, which 052 imports and no file of the first commit holds: a semantic version
// in the form that 052 calls (major, minor, patch, prerelease and build texts, Change), handed on to the served
// package Semver, with the deploy library's rules on the versions of dependencies.
using System;
using System.Linq;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy.Semver
{
    /// <summary>
    /// A semantic version (SemVer 2.0): major.minor.patch, a prerelease label and build metadata.
    /// </summary>
    public sealed class SemVersion : IComparable<SemVersion>
    {
        private readonly global::Semver.SemVersion version;

        private SemVersion(global::Semver.SemVersion version)
        {
            this.version = version;
        }

        public SemVersion(int major, int minor = 0, int patch = 0, string prerelease = "", string build = "")
            : this(global::Semver.SemVersion.ParsedFrom(major, minor, patch, prerelease ?? string.Empty, build ?? string.Empty))
        {
        }

        public int Major => (int)version.Major;

        public int Minor => (int)version.Minor;

        public int Patch => (int)version.Patch;

        public string Prerelease => version.Prerelease;

        public string Build => version.Metadata;

        /// <summary>
        /// Parses a version; when not strict, a missing minor or patch counts as 0.
        /// </summary>
        public static SemVersion Parse(string text, bool strict = false)
        {
            var styles = strict ? global::Semver.SemVersionStyles.Strict : global::Semver.SemVersionStyles.Any;
            return new SemVersion(global::Semver.SemVersion.Parse(text, styles));
        }

        /// <summary>
        /// A copy with the parts given changed.
        /// </summary>
        public SemVersion Change(int? major = null, int? minor = null, int? patch = null, string prerelease = null, string build = null)
            => new SemVersion(major ?? Major, minor ?? Minor, patch ?? Patch, prerelease ?? Prerelease, build ?? Build);

        public int CompareTo(SemVersion other) => global::Semver.SemVersion.CompareSortOrder(version, other?.version);

        public override string ToString() => version.ToString();

        public override bool Equals(object obj) => obj is SemVersion other && version.Equals(other.version);

        public override int GetHashCode() => version.GetHashCode();

        /// <summary>
        /// Whether a dependency's version is a prerelease (it has a prerelease label).
        /// </summary>
        public static bool IsPrereleaseDependency(string dependencyVersion)
            => !string.IsNullOrEmpty(Parse(dependencyVersion).Prerelease);

        /// <summary>
        /// Whether a dependency's version is for internal use only (its label is an internal state).
        /// </summary>
        public static bool IsInternalOnlyDependency(string dependencyVersion)
            => IsPrereleaseDependency(dependencyVersion) && ProductState.IsInternalUseOnly(GetState(dependencyVersion));

        /// <summary>
        /// The process order of the state of a dependency's version: its prerelease label, production without one.
        /// </summary>
        public static int GetProcessStateOrder(SessionState sessionState, string dependencyVersion, string dependencyId)
        {
            try
            {
                return ProductState.GetStateProcessOrder(sessionState, IsPrereleaseDependency(dependencyVersion) ? GetState(dependencyVersion) : ProductState.Production);
            }
            catch (DeployException ex)
            {
                ex.Data["draritix-dependency-id"] = dependencyId;
                throw;
            }
        }

        /// <summary>
        /// The state of a version: the first part of its prerelease label, in upper case (1.2.3-RC.1 gives RC).
        /// </summary>
        private static string GetState(string dependencyVersion) => Parse(dependencyVersion).Prerelease.Split('.').First().ToUpperInvariant();
    }
}
