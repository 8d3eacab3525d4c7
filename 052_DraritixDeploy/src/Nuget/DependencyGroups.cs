/*
 * Collects NuGet-style dependencies into one group per target framework string, creating a group
 * the first time a framework is named. Add and AddOrKeep both route through AddInternal, which
 * validates input, finds or creates the group, then appends the dependency, skips an identical id
 * and version, or throws a DeployException when the id is already present. The group list is the
 * only state, read by lookup, enumeration, flattening and the ToString summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Versioning;

using Draritix.Deploy.Runtime;
using Draritix.Deploy.Semver;

namespace Draritix.Deploy.Nuget
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]

    public class Dependencies : List<dependency>
    {

    }

    /// <summary>
    /// Dependencies as in NuGet.
    /// </summary>
    public class DependencyGroup
    {
        public DependencyGroup(
        string targetFramework)
        {
            TargetFramework = targetFramework;
            // Starting with an empty list lets AddInternal append without a null check, unless
            // someone assigns null through the public setter.
            Dependencies = new Dependencies();
        }

        /// <summary>
        /// Target framework name.
        /// </summary>
        public string TargetFramework { get; set; }

        /// <summary>
        /// The known dependencies for this case.
        /// </summary>
        public Dependencies Dependencies { get; set; }
    }

    /// <summary>
    /// Dependency groups for a specific framework
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]

    public class DependencyGroups
    {
        /// <summary>
        /// Groups in creation order; a group is added here only after a lookup for its framework
        /// string finds none.
        /// </summary>
        private List<DependencyGroup> dependenciesByFramework = new List<DependencyGroup>();

        /// <summary>
        /// Worked case: the net48 group holds id A at 1.0. With keepExisting true, A 1.0 is skipped
        /// and A 2.0 throws itgenmsi915 listing 1.0; with keepExisting false, both throw, so only a
        /// new id is appended.
        /// </summary>
        private void AddInternal(
            [NotNull] SessionState sessionState,
            string targetFramework,
            dependency dependency,
            bool keepExisting)
        {

            // Both checks run before any group is created, so a rejected call leaves the group
            // list unchanged.
            if (String.IsNullOrEmpty(targetFramework))
            {
                throw new DeployException(
                    sessionState, 
                    "itgenmsi913", 
                    "Missing target framework.", 
                    null,
                    null,
                    null);
            }

            if (dependency == null)
            {
                throw new DeployException(
                    sessionState, 
                    "itgenmsi914", 
                    "Missing dependency.", 
                    null,
                    null,
                    null);
            }

            var dependencyGroup = MaintainDependencyGroupForFramework(targetFramework);

            // ToArray takes one snapshot of the entries sharing the id, so the checks below and
            // the error text use the same matches.
            var existing = dependencyGroup
                .Dependencies
                .Where(x => x.id == dependency.id)
                .ToArray();

            bool toAdd;
            if (keepExisting)
            {
                if (existing.Where(x => x.version == dependency.version).Any())
                {
                    toAdd = false;
                }
                else
                {
                    toAdd = true;
                }
            }
            else
            {
                // Without keepExisting, any entry with this id, even one with the same version,
                // reaches the duplicate check below and throws.
                toAdd = true;
            }

            if (toAdd)
            {
                // Reached with a new id or a different version of a known one; the message joins
                // all known versions with commas, for example 1.0, 1.1.
                if (existing.Any())
                {
                    var alreadyPresentVersions = String
                        .Join(
                            ", ",
                            existing
                                .Select(x => x.version));

                    throw new DeployException(
                        sessionState, 
                        "itgenmsi915", 
                        "The dependency with ID '" + dependency.id + "'"
                        + " is already present for framework '" + targetFramework + "' in versions different from '"
                        + dependency.version + "': " + alreadyPresentVersions 
                        + ".",
                        null,
                        null,
                        null);
                }

                dependencyGroup.Dependencies.Add(dependency);
            }
        }

        /// <summary>
        /// Makes sure there is a dependency group.
        /// </summary>
        private DependencyGroup MaintainDependencyGroupForFramework(
            string targetFramework)
        {
            // The == match is an ordinal, case-sensitive string comparison, so net48 and NET48 get
            // separate groups.
            var result = dependenciesByFramework.Where(x => x.TargetFramework == targetFramework)
                .FirstOrDefault();

            if (result == null)
            {
                result = new DependencyGroup(targetFramework);

                dependenciesByFramework.Add(result);
            }

            return result;
        }

        /// <summary>
        /// Repeating the same id and version is harmless here: the call is skipped instead of
        /// throwing.
        /// </summary>
        public void AddOrKeep(
            [NotNull] SessionState sessionState,
            string targetFramework,
            dependency dependency)
        {
            AddInternal(
                sessionState,
                targetFramework,
                dependency,
                true);
        }

        /// <summary>
        /// Adds the specified dependency to the group; not updating it if it already here for another version.
        /// </summary>
        public void Add(
            [NotNull] SessionState sessionState,
            string targetFramework,
            dependency dependency)
        {
            // Strict variant: any entry already holding this id for the framework, whatever its
            // version, makes the call throw itgenmsi915.
            AddInternal(
                sessionState,
                targetFramework,
                dependency,
                false);
        }

        public override string ToString()
        {
            // Produces one part per group joined by a comma and two spaces, for example "Framework
            // net48: 3 dependencies, of which 1 indicate pre-release, including 0 internal use
            // only."; both counts come from SemVersion checks on each version.
            return String.Join(
                ",  ",
                dependenciesByFramework
                    .Select(y =>
                        "Framework " + y.TargetFramework
                        + ": " + y.Dependencies.Count()
                        + " dependencies, of which "
                        + y
                            .Dependencies
                            .Where(d => SemVersion.IsPrereleaseDependency(d.version))
                            .Count()
                        + " indicate pre-release, including "
                        + y
                            .Dependencies
                            .Where(d => SemVersion.IsInternalOnlyDependency(d.version))
                            .Count()
                        + " internal use only."
                    )
            );
        }

        /// <summary>
        /// Gets the dependency group for the specified framework if present.
        /// </summary>
        public DependencyGroup GetTargetFrameworkDependencyGroup(
            [NotNull] SessionState sessionState,
            string targetFramework)
        {
            if (String.IsNullOrEmpty(targetFramework))
            {
                throw new DeployException(
                    sessionState, 
                    "itgenmsi916", 
                    "Missing target framework.", 
                    null,
                    null,
                    null);
            }

            // Returns null when no group exists; unlike MaintainDependencyGroupForFramework it
            // never creates one.
            var framework = dependenciesByFramework.Where(x => x.TargetFramework == targetFramework).FirstOrDefault();

            return framework;
        }

        /// <summary>
        /// A public GetEnumerator lets foreach walk the groups in creation order even though the
        /// class declares no IEnumerable interface.
        /// </summary>
        public IEnumerator<DependencyGroup> GetEnumerator()
        {
            return dependenciesByFramework.GetEnumerator();
        }

        public IEnumerable<dependency> GetDependencies()
        {
            // Deferred LINQ flattening: the result reflects whatever groups exist when it is
            // enumerated, and the same id may appear under several frameworks.
            return dependenciesByFramework.SelectMany(x => x.Dependencies);
        }
    }
}
