/*
 * Walks an assembly's reference graph using reflection-only loading and returns it in one of two
 * shapes: a flat dictionary keyed by simple assembly name, or a tree of reference nodes. The
 * dictionary walk loads each reference by full name and falls back to the named .dll in a given
 * directory when that throws FileNotFoundException. It keeps only the references that load outside
 * the global assembly cache and pass the filter. The tree walk keeps every filtered reference as a
 * node but expands only those that load outside the global assembly cache. Both recurse
 * depth-first through private overloads that share the dictionary or tree being built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;

using Draritix.Data;

namespace Draritix.Data
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// Returns the root plus every reachable reference that is outside the GAC and accepted by
        /// the filter, keyed by simple name. The filter is applied to the root too, but a rejected
        /// root still comes back alone in the dictionary.
        /// </summary>
        public static Dictionary<string, AssemblyName> GetRelatedAssemblies(Assembly assembly, string codeBaseDirectory, Predicate<Assembly> filter = null)
        {
            AssemblyName assemblyName = assembly.GetName();
            Trace.WriteLine($"Started building dependency list for '{assemblyName}' in '{codeBaseDirectory}'.");

            Dictionary<string, AssemblyName> list = new Dictionary<string, AssemblyName>();
            // Seeding the root stops a reference back to it from being queued again.
            list[assemblyName.Name] = assemblyName;
            bool foundNew = GetRelatedAssemblies(
                assembly,
                assemblyName,
                list,
                filter,
                codeBaseDirectory);

            Trace.WriteLine($"Building dependency list for type {list.Count} assemblies for '{assemblyName}' finished.");

            return list;
        }

        /// <summary>
        /// Returns true when the assembly is present, passes the filter and, if loaded here, lies
        /// outside the GAC. The caller removes the entry when this returns false. The level only
        /// feeds the trace output.
        /// </summary>
        private static bool GetRelatedAssemblies(
            Assembly assembly,
            AssemblyName assemblyName,
            Dictionary<string, AssemblyName> list,
            Predicate<Assembly> filter,
            string codeBaseDirectory,
            int level = 0)
        {
            if (assembly == null)
            {
                try
                {
                    assembly = Assembly.ReflectionOnlyLoad(assemblyName.FullName);
                    // A GAC hit is dropped by nulling it, so the method returns false and the
                    // caller takes the name back out of the list.
                    if (assembly.GlobalAssemblyCache)
                    {
                        assembly = null;
                    }
                    else
                    {
                        Trace.WriteLine($"Unable to load '{assemblyName.FullName}' from GAC; likely from the current directory.");
                    }
                }
                catch (FileNotFoundException)
                {
                    // Only FileNotFoundException leads to this fallback; any other load exception
                    // propagates to the caller.
                    string specificPath = Path.Combine(codeBaseDirectory, $"{assemblyName.Name}.dll");
                    try
                    {
                        assembly = Assembly.ReflectionOnlyLoadFrom(specificPath);
                        Trace.WriteLine($"Loaded '{specificPath}'.");
                    }
                    catch (FileNotFoundException fileNotFound)
                    {
                        Trace.WriteLine($"Unable to load '{specificPath}' in '{fileNotFound.FileName}': {fileNotFound.FusionLog}.");
                        assembly = null;
                    }
                }
            }

            if (assembly != null)
            {
                if (filter == null || filter(assembly))
                {
                    AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

                    List<AssemblyName> newAssemblies = new List<AssemblyName>();
                    Trace.WriteLine($"Dependency tree level={level}");
                    // Every new reference at this level is listed before any is descended into, so
                    // a deeper assembly that refers to a sibling skips it. For example, if A
                    // refers to B and C and B refers to C, C is already listed when B is visited,
                    // so C is walked once. When two references share a simple name, the first
                    // AssemblyName seen is kept.
                    foreach (AssemblyName referencedAssemblyName in referencedAssemblies)
                    {
                        if (!list.ContainsKey(referencedAssemblyName.Name))
                        {
                            bool added = list.AddOrKeep(referencedAssemblyName.Name, referencedAssemblyName);
                            newAssemblies.Add(referencedAssemblyName);
                        }
                    }

                    foreach (AssemblyName referencedAssemblyName in newAssemblies)
                    {
                        bool check = GetRelatedAssemblies(
                            null,
                            referencedAssemblyName,
                            list,
                            filter,
                            codeBaseDirectory,
                            level + 1);

                        // A reference that cannot be found, lies in the GAC or is rejected by the
                        // filter is taken back out, so the result holds only accepted assemblies.
                        if (!check)
                        {
                            bool added = list.Remove(referencedAssemblyName.Name);
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The filter here sees AssemblyName values rather than loaded assemblies. Direct children
        /// become nodes whether or not they can be loaded.
        /// </summary>
        public static Tree<string, AssemblyName> GetRelatedAssembliesTree(Assembly assembly, Predicate<AssemblyName> filter = null)
        {
            AssemblyName assemblyName = assembly.GetName();

            Tree<string, AssemblyName> result = new Tree<string, AssemblyName>(assemblyName);

            AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

            foreach (AssemblyName referencedAssemblyName in referencedAssemblies)
            {
                if (filter == null || filter(referencedAssemblyName))
                {
                    Tree<string, AssemblyName> referencedItem = new Tree<string, AssemblyName>(referencedAssemblyName);
                    bool added = result.AddOrKeep(referencedAssemblyName.Name, referencedItem);
                    // No directory is passed, so within the tree walk an assembly that
                    // ReflectionOnlyLoad cannot find is logged and left as a leaf.
                    GetRelatedAssembliesTree(
                        referencedAssemblyName,
                        referencedItem,
                        filter);
                }
            }

            return result;
        }

        /// <summary>
        /// Expands one node. Assemblies in the GAC or that cannot be found stay leaves; every other
        /// assembly gets one child per filtered reference, and each child is walked in turn.
        /// </summary>
        private static void GetRelatedAssembliesTree(AssemblyName assemblyName, Tree<string, AssemblyName> tree, Predicate<AssemblyName> filter, string codeBaseDirectory = null)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.ReflectionOnlyLoad(assemblyName.FullName);
            }
            catch (FileNotFoundException)
            {
                // The directory fallback applies only when a directory is given; otherwise the
                // failure is traced and the node is not expanded.
                if (!string.IsNullOrEmpty(codeBaseDirectory))
                {
                    string specificPath = Path.Combine(codeBaseDirectory, $"{assemblyName.Name}.dll");
                    try
                    {
                        assembly = Assembly.ReflectionOnlyLoadFrom(specificPath);
                    }
                    catch (FileNotFoundException fileNotFound)
                    {
                        Trace.WriteLine($"Unable to load '{specificPath}' in '{fileNotFound.FileName}': {fileNotFound.FusionLog}.");
                        assembly = null;
                    }
                }
                else
                {
                    Trace.WriteLine($"Unable to load '{assemblyName.FullName}'.");
                    assembly = null;
                }
            }

            if (assembly != null)
            {
                if (!assembly.GlobalAssemblyCache)
                {
                    AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

                    foreach (AssemblyName referencedAssemblyName in referencedAssemblies)
                    {
                        if (filter == null || filter(referencedAssemblyName))
                        {
                            Tree<string, AssemblyName> referencedItem = new Tree<string, AssemblyName>(referencedAssemblyName);

                            if (tree.ContainsKey(referencedAssemblyName.Name))
                            {
                                // Keys within a node stay unique because a repeated name gets a
                                // numeric suffix starting at 2. For example, once "System" and
                                // "System 2" exist under a node, a third "System" there becomes
                                // "System 3".
                                int counter = 2;
                                string nextFreeKey = $"{referencedAssemblyName.Name} {counter}";

                                while (tree.ContainsKey(nextFreeKey))
                                {
                                    counter += 1;
                                    nextFreeKey = $"{referencedAssemblyName.Name} {counter}";
                                }

                                tree.Add(nextFreeKey, referencedItem);
                            }
                            else
                            {
                                tree.Add(referencedAssemblyName.Name, referencedItem);
                            }

                            GetRelatedAssembliesTree(
                                referencedAssemblyName,
                                referencedItem,
                                filter);
                        }
                    }
                }
            }
        }
    }
}
