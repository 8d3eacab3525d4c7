/*
 * Finds static methods, public or not, on every type of this assembly in the same namespace as
 * this class, and turns their attributes into three lookups. Methods with AliasAttribute become
 * column functions, grouped by name as alias and delegate pairs. Methods with ExposedAttribute
 * become row sources by name, and those with JoinedAfter set also go into a name set. Each lookup
 * is built on its first read and then kept. All names compare ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using Draritix.Data.Providers.Dummy;

namespace Discretion2
{
    /// <summary>
    /// The row sources and column functions declared by attribute on static methods of this namespace,
    /// discovered by reflection.
    /// </summary>
    internal static class FunctionRegistry
    {
        /// <summary>
        /// Signature a method marked with ExposedAttribute must have; each yielded dictionary is
        /// one row of column values.
        /// </summary>
        internal delegate IEnumerable<Dictionary<string, object>> RowSource(DummyEstateContext context);

        /// <summary>
        /// Signature a method marked with AliasAttribute must have: it computes one value for the
        /// given row.
        /// </summary>
        internal delegate object ColumnFunction(DummyEstateContext context, DummyReplicaRow row);

        /// <summary>
        /// ExecutionAndPublication lets only one thread run the reflection scan; the others wait
        /// for its result.
        /// </summary>
        private static readonly Lazy<Dictionary<string, List<(string, ColumnFunction)>>> rowColumnFunctions =
            new Lazy<Dictionary<string, List<(string, ColumnFunction)>>>(LoadRowColumnFunctions, LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<Dictionary<string, RowSource>> rowSources =
            new Lazy<Dictionary<string, RowSource>>(LoadRowSources);

        private static readonly Lazy<HashSet<string>> joinedAfterFunctions =
            new Lazy<HashSet<string>>(LoadJoinedAfterFunctions, LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Per name the aliased column functions.
        /// </summary>
        internal static Dictionary<string, List<(string, ColumnFunction)>> RowColumnFunctions => rowColumnFunctions.Value;

        /// <summary>
        /// The row sources by name.
        /// </summary>
        internal static Dictionary<string, RowSource> RowSources => rowSources.Value;

        internal static bool HasJoinedAfterFunction(string name)
        {
            return joinedAfterFunctions.Value.Contains(name);
        }

        private static IEnumerable<MethodInfo> NamespaceMethods()
        {
            // Instance methods are never picked up, and types of other namespaces are skipped even
            // when they carry the attributes.
            return typeof(FunctionRegistry).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(FunctionRegistry).Namespace)
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
        }

        private static Dictionary<string, List<(string, ColumnFunction)>> LoadRowColumnFunctions()
        {
            var result = new Dictionary<string, List<(string, ColumnFunction)>>(StringComparer.OrdinalIgnoreCase);

            foreach (MethodInfo method in NamespaceMethods())
            {
                foreach (AliasAttribute attribute in method.GetCustomAttributes<AliasAttribute>())
                {
                    // The first alias met under a name creates its list, and later ones are
                    // appended, so a name keeps all of its aliases in discovery order.
                    if (!result.TryGetValue(attribute.Name, out var functions))
                    {
                        result[attribute.Name] = functions = new List<(string, ColumnFunction)>();
                    }

                    // CreateDelegate throws when the method's parameters or return type do not fit
                    // ColumnFunction, and that fails the whole load.
                    functions.Add((attribute.Alias, (ColumnFunction)Delegate.CreateDelegate(typeof(ColumnFunction), method)));
                }
            }

            return result;
        }

        private static Dictionary<string, RowSource> LoadRowSources()
        {
            var result = new Dictionary<string, RowSource>(StringComparer.OrdinalIgnoreCase);

            foreach (MethodInfo method in NamespaceMethods())
            {
                foreach (ExposedAttribute attribute in method.GetCustomAttributes<ExposedAttribute>())
                {
                    // The indexer overwrites, so when a name is exposed twice the method met last
                    // in reflection order wins.
                    result[attribute.Name] = (RowSource)Delegate.CreateDelegate(typeof(RowSource), method);
                }
            }

            return result;
        }

        private static HashSet<string> LoadJoinedAfterFunctions()
        {
            var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (MethodInfo method in NamespaceMethods())
            {
                // A method may carry several ExposedAttribute instances; each one is judged on its
                // own flag.
                foreach (ExposedAttribute attribute in method.GetCustomAttributes<ExposedAttribute>().Where(a => a.JoinedAfter))
                {
                    result.Add(attribute.Name);
                }
            }

            return result;
        }
    }
}
