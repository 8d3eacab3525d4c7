using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Reads the files that the sample tables of the Dummy provider carry (an icon, PDF documents) from the resources
/// embedded in this assembly, found by their file name.
/// </summary>
internal static class TestResourceHelper
{
  internal static byte[] GetResourceBytes(string fileName)
  {
    Assembly assembly = typeof(TestResourceHelper).Assembly;

    string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith("." + fileName, StringComparison.OrdinalIgnoreCase))
      ?? throw new FileNotFoundException($"The resource '{fileName}' is not embedded.", fileName);

    using Stream stream = assembly.GetManifestResourceStream(resourceName);
    using var memoryStream = new MemoryStream();
    stream.CopyTo(memoryStream);

    return memoryStream.ToArray();
  }
}
