/*
 * Loads an assembly that is stored as a manifest resource of the executing assembly, and serves it
 * through the app domain's resolve events. The static constructor attaches both handlers and then
 * calls Assembly.Load on the resource name. That load is answered by OnAssemblyResolve, which
 * reads the resource and decodes it through ResourceDecoder. The loaded assembly is kept in
 * embeddedAssembly, and OnResourceResolve returns it for any manifest resource name it contains.
 */
using System;
using System.IO;
using System.Reflection;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Assembly aliaser.
    /// </summary>
    internal class EmbeddedAssemblyLoader
    {
        /// <summary>
        /// Assembly
        /// </summary>
        private static readonly Assembly embeddedAssembly;

        /// <summary>
        /// Constructor.
        /// </summary>
        static EmbeddedAssemblyLoader()
        {
            // Both handlers are attached before the Load call below, because that load only
            // succeeds through OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = GetName(assembly);

            embeddedAssembly = Assembly.Load(resourceName);
        }

        /// <summary>
        /// To allow creating instance and enforce static constructor to call.
        /// </summary>
        internal static void EnsureLoaded() { }

        /// <summary>
        /// Resolve assembly.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="n">Name</param>
        /// <returns>Assembly</returns>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs n)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = GetName(assembly);

            if (n.Name.StartsWith(resourceName))
            {
                Stream aliasedStream = assembly.GetManifestResourceStream(resourceName);
                Byte[] aliasedBuffer = ResourceDecoder.Decode(97L, aliasedStream);

                return Assembly.Load(aliasedBuffer);
            }

            return null;
        }

        /// <summary>
        /// Gets the name of the assembly.
        /// </summary>
        /// <param name="aliasedAssembly">Assembly</param>
        /// <returns>Name</returns>
        private static String GetName(Assembly aliasedAssembly)
        {
            String name = aliasedAssembly.FullName;
            Int32 i = name.IndexOf(',');

            if (i >= 0)
                name = name.Substring(0, i);

            return name + "&";
        }

        /// <summary>
        /// Resolve compressed resource.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="n">Name</param>
        /// <returns>Assembly</returns>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs n)
        {
            // The field is still null while the static constructor is loading, so the final return
            // then yields null. After that, only an exact, case-sensitive name match returns the
            // assembly.
            if (embeddedAssembly != null)
            {
                String[] resources = embeddedAssembly.GetManifestResourceNames();

                for (Int32 i = 0; i != resources.Length; i++)
                {
                    String resource = resources[i];

                    if (resource == n.Name)
                        return embeddedAssembly;
                }

                return null;
            }

            return embeddedAssembly;
        }
    }
}
