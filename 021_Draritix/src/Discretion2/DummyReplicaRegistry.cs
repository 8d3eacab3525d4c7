/*
 * Collects replica handlers by reflection: it scans the static methods of every type in this
 * assembly that shares DummyReplicaRegistry's namespace. Methods marked as table actions become
 * ActionDelegate entries keyed by action name. Methods marked as views become view definitions
 * keyed by view name. Both maps are built together once, on first access to either property, and
 * are then shared read-only.
 */
using System.Reflection;

namespace Discretion2
{
    internal static class DummyReplicaRegistry
    {
        /// <summary>
        /// Reading either this property or Views builds both maps, so a bad handler in either one
        /// fails access to both.
        /// </summary>
        internal static System.Collections.Generic.IReadOnlyDictionary<string, ActionDelegate> ActionHandlers
        {
            get { return CatalogueSnapshot.Value.Item1; }
        }

        internal static System.Collections.Generic.IReadOnlyDictionary<string, DummyReplicaViewDefinition> Views
        {
            get { return CatalogueSnapshot.Value.Item2; }
        }

        /// <summary>
        /// Handler methods must match this signature exactly, or Delegate.CreateDelegate throws
        /// while the catalogue is being built.
        /// </summary>
        internal delegate Draritix.Data.ResultSet ActionDelegate(
            Draritix.Data.Providers.Dummy.DummyReplicaContext context,
            Draritix.Data.ParameterList parameters);

        internal delegate Draritix.Data.ResultSet ViewDelegate(
            Draritix.Data.Providers.Dummy.DummyReplicaContext context);

        internal sealed class DummyReplicaViewDefinition
        {
            internal DummyReplicaViewDefinition(string name, string schema, string primaryKey, ViewDelegate handler)
            {
                Name = name;
                Schema = schema;
                PrimaryKey = primaryKey;
                Handler = handler;
            }

            internal string Name { get; }

            internal string Schema { get; }

            internal string PrimaryKey { get; }

            internal ViewDelegate Handler { get; }
        }

        // Walks the static methods of every type in this namespace at
        // first access.
        private static System.Lazy<(
            System.Collections.Generic.IReadOnlyDictionary<string, ActionDelegate>,
            System.Collections.Generic.IReadOnlyDictionary<string, DummyReplicaViewDefinition>
        )> CatalogueSnapshot { get; } =
            new System.Lazy<(
                System.Collections.Generic.IReadOnlyDictionary<string, ActionDelegate>,
                System.Collections.Generic.IReadOnlyDictionary<string, DummyReplicaViewDefinition>
            )>(
                BuildCatalogueSnapshot,
                System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Lazy with ExecutionAndPublication caches an exception thrown here, so every later access
        /// rethrows it.
        /// </summary>
        private static (
            System.Collections.Generic.IReadOnlyDictionary<string, ActionDelegate>,
            System.Collections.Generic.IReadOnlyDictionary<string, DummyReplicaViewDefinition>
        ) BuildCatalogueSnapshot()
        {
            System.Type replicaNamespaceMarker = typeof(DummyReplicaRegistry);
            // Names are matched ignoring case, so "Load" and "load" are the same key.
            var resolvedActions = new System.Collections.Generic.Dictionary<string, ActionDelegate>(System.StringComparer.OrdinalIgnoreCase);
            var resolvedViews = new System.Collections.Generic.Dictionary<string, DummyReplicaViewDefinition>(System.StringComparer.OrdinalIgnoreCase);

            // Only static methods are taken, because CreateDelegate here binds them without a
            // target instance.
            System.Collections.Generic.IEnumerable<System.Reflection.MethodInfo> allHandlerMethods =
                System.Linq.Enumerable.SelectMany(
                    System.Linq.Enumerable.Where(replicaNamespaceMarker.Assembly.GetTypes(), (System.Type t) => t.Namespace == replicaNamespaceMarker.Namespace),
                    (System.Type t) => t.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic));

            foreach (System.Reflection.MethodInfo method in allHandlerMethods)
            {
                // A method may carry both attributes and is then registered as both an action and
                // a view.
                var actionAttribute = method.GetCustomAttribute<Draritix.Data.Providers.Dummy.DummyReplicaTableActionAttribute>();
                if (actionAttribute != null)
                {
                    // Duplicate names overwrite silently, and which method wins depends on
                    // reflection enumeration order.
                    resolvedActions[actionAttribute.Action] =
                        (ActionDelegate)System.Delegate.CreateDelegate(typeof(ActionDelegate), method);
                }
                var viewAttribute = method.GetCustomAttribute<Draritix.Data.Providers.Dummy.DummyReplicaViewAttribute>();
                if (viewAttribute != null)
                {
                    resolvedViews[viewAttribute.Name] = new DummyReplicaViewDefinition(
                        viewAttribute.Name,
                        viewAttribute.Schema,
                        viewAttribute.PrimaryKey,
                        (ViewDelegate)System.Delegate.CreateDelegate(typeof(ViewDelegate), method));
                }
            }

            return (resolvedActions, resolvedViews);
        }
    }
}
