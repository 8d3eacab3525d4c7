/*
 * Helpers for resolving assemblies by name. FindMatchingAssembly picks, from a given set, the
 * highest-version assembly whose simple name, culture and public key token match the request and
 * whose version is not below the requested one. LoadAssemblyFile loads a file only when it sits
 * directly in the given directory. A thread-static flag marks a load in progress, so a load
 * started while another runs on the same thread returns null instead of recursing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Hosting
{
    internal static class AssemblyResolver
    {
        /// <summary>
        /// Per thread, so a load on one thread does not block loads on others.
        /// </summary>
        [ThreadStatic] private static bool isLoadInProgress;

        internal static bool IsLoadInProgress { get { return isLoadInProgress; } }

        internal static Assembly FindMatchingAssembly(string requestedName,
            IEnumerable<Assembly> assemblies)
        {
            AssemblyName name;
            try
            {
                // A malformed display name yields null instead of an exception.
                name = new AssemblyName(requestedName);
            }
            catch (Exception ex) when
                (ex is ArgumentException || ex is FileLoadException)
            {
                return null;
            }

            // The trailing comma stops a request for Foo from matching Foo.Bar in this cheap
            // pre-filter on the full name.
            string prefix = name.Name + ",";

            Assembly loaded = null;
            Version bestVersion = null;

            foreach (Assembly assembly in assemblies)
            {
                if (assembly.IsDynamic ||
                    !assembly.FullName.StartsWith(prefix,
                        StringComparison.OrdinalIgnoreCase)) continue;

                AssemblyName candidateName = assembly.GetName();
                if (!IsCompatible(name, candidateName))
                {
                    continue;
                }

                // A request without a version accepts any version. Example: asking for 2.0 among
                // 1.5, 2.1 and 3.0 gives 3.0, because a later candidate wins only with a strictly
                // higher version, and ties keep the first one found.
                if (name.Version != null && candidateName.Version < name.Version)
                {
                    continue;
                }

                if (bestVersion != null && candidateName.Version <= bestVersion)
                {
                    continue;
                }

                loaded   = assembly;
                bestVersion = candidateName.Version;
            }

            return loaded;
        }

        internal static Assembly LoadAssemblyFile(string filePath, string directory)
        {
            // Returns null without loading when a load is already running on this thread or the
            // file lies outside the directory.
            if (isLoadInProgress ||
                !IsInDirectory(filePath, directory)) return null;

            isLoadInProgress = true;
            try
            {
                // The finally clears the flag even when reading or loading throws, and that
                // exception still reaches the caller.
                return Assembly.Load(AssemblyName.GetAssemblyName(filePath));
            }
            finally
            {
                isLoadInProgress = false;
            }
        }

        private static bool IsCompatible(AssemblyName name,
            AssemblyName installed)
        {
            // Null and empty culture count as the same, so neutral matches neutral.
            if (!string.Equals(name.CultureName ?? "",
                installed.CultureName ?? "",
                StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // A null token counts as empty, so a request without a token matches only an assembly
            // without one, never a signed one.
            byte[] requestedToken =
                   name.GetPublicKeyToken() ?? Array.Empty<byte>();
            byte[] installedToken =
                   installed.GetPublicKeyToken() ?? Array.Empty<byte>();
            if (requestedToken.Length != installedToken.Length)
            {
                return false;
            }

            for (int i = 0; i < requestedToken.Length; i++)
            {
                if (requestedToken[i] != installedToken[i])
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Compares the file's parent folder with the directory after making both full paths,
        /// stripping trailing separators and ignoring case, so C:\AddIn\x.dll matches c:\addin\ but
        /// a file in a subfolder does not.
        /// </summary>
        private static bool IsInDirectory(string filePath, string directory)
        {
            if (string.IsNullOrEmpty(directory)) return false;

            return string.Equals((Path.GetDirectoryName(Path.GetFullPath(
                                         filePath)) ?? "")
                                 .TrimEnd(Path.DirectorySeparatorChar,
                                     Path.AltDirectorySeparatorChar),
                Path.GetFullPath(directory)
                    .TrimEnd(Path.DirectorySeparatorChar,
                        Path.AltDirectorySeparatorChar),
                StringComparison.OrdinalIgnoreCase);
        }
    }
}
