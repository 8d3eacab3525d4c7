namespace System.GACManagedAccess
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// A reference to an application that holds an assembly in the global assembly cache (the fusion API's
  /// FUSION_INSTALL_REFERENCE), passed to IAssemblyCacheManager when an assembly is installed or uninstalled.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public class InstallReference
  {
    private int size;
    private int flags;
    private Guid guidScheme;
    private string identifier;
    private string description;

    public InstallReference(Guid guidScheme, string identifier, string description)
    {
      size = Marshal.SizeOf(typeof(InstallReference));
      flags = 0;
      this.guidScheme = guidScheme;
      this.identifier = identifier;
      this.description = description;
    }

    public Guid GuidScheme => guidScheme;

    public string Identifier => identifier;

    public string Description => description;
  }
}
