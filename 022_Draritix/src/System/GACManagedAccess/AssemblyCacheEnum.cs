namespace System.GACManagedAccess
{
  using System.Runtime.InteropServices;
  using System.Text;
  using OfficeAddIns;

  /// <summary>
  /// Enumerates the assemblies in the global assembly cache (fusion's CreateAssemblyEnum), all of them or those of a
  /// name; each by its display name.
  /// </summary>
  public class AssemblyCacheEnum
  {
    private const int CreateFromDisplayName = 1;
    private const int GlobalAssemblyCache = 2;
    private const int FullDisplayName = 0xA7;

    private readonly IAssemblyEnumerator enumerator;
    private bool done;

    /// <param name="assemblyName">The (partial) display name of the assemblies; null for all.</param>
    public AssemblyCacheEnum(string assemblyName)
    {
      IAssemblyIdentity name = null;

      if (assemblyName != null)
      {
        Marshal.ThrowExceptionForHR(CreateAssemblyNameObject(out name, assemblyName, CreateFromDisplayName, IntPtr.Zero));
      }

      Marshal.ThrowExceptionForHR(CreateAssemblyEnum(out enumerator, IntPtr.Zero, name, GlobalAssemblyCache, IntPtr.Zero));
    }

    /// <summary>
    /// The display name of the next assembly; null when there are no more.
    /// </summary>
    public string GetNextAssembly()
    {
      if (done || enumerator.GetNextAssembly(IntPtr.Zero, out IAssemblyIdentity name, 0) != 0 || name == null)
      {
        done = true;
        return null;
      }

      int length = 0;
      name.GetDisplayName(null, ref length, FullDisplayName);
      var displayName = new StringBuilder(length);
      Marshal.ThrowExceptionForHR(name.GetDisplayName(displayName, ref length, FullDisplayName));

      return displayName.ToString();
    }

    [DllImport("fusion.dll")]
    private static extern int CreateAssemblyEnum(out IAssemblyEnumerator ppEnum, IntPtr pUnkReserved, IAssemblyIdentity pName, int dwFlags, IntPtr pvReserved);

    [DllImport("fusion.dll", CharSet = CharSet.Unicode)]
    private static extern int CreateAssemblyNameObject(out IAssemblyIdentity ppAssemblyNameObj, string szAssemblyName, int dwFlags, IntPtr pvReserved);
  }
}
