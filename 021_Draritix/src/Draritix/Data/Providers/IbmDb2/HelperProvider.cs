using System;
using System.IO;
using System.Linq;

namespace Draritix.Data.Providers
{
    /// <summary>
    /// Resources shared by the providers, embedded in the provider assembly.
    /// </summary>
    public static class HelperProvider
    {
        /// <summary>
        /// The text of the embedded resource whose name ends with the given file name; null when the
        /// assembly holds no such resource.
        /// </summary>
        /// <param name="fileName">File name of the resource, such as "IbmDb2Udb.md".</param>
        public static string GetSharedResourceAsString(string fileName)
        {
            var assembly = typeof(HelperProvider).Assembly;
            var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + fileName, StringComparison.OrdinalIgnoreCase) || n.Equals(fileName, StringComparison.OrdinalIgnoreCase));

            if (resourceName == null)
            {
                return null;
            }

            using var stream = assembly.GetManifestResourceStream(resourceName);
            using var reader = new StreamReader(stream);

            return reader.ReadToEnd();
        }
    }
}
