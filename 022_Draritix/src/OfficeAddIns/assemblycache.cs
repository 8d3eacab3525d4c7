/*
 * Managed shapes for talking to a native assembly cache through COM: one marshalled info struct,
 * four numeric enums and five IUnknown-based interfaces. A caller uses IAssemblyCacheManager to
 * install, uninstall or query an assembly, passing AssemblyInfo by ref for a query. The enumerator
 * interfaces hand out identity or path-provider objects one per call. Every interface method
 * returns a raw int status instead of throwing, so each caller must check it.
 */
namespace OfficeAddIns
{
  using System;
  using System.GACManagedAccess;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;
  using System.Text;

  /// <summary>
  /// Sequential layout keeps the fields in declared order, and LPWStr sends CurrentAssemblyPath as
  /// a pointer to a UTF-16 string. Reordering or retyping a field changes the bytes that native
  /// code reads.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  internal struct AssemblyInfo
  {
    public int Size;
    public int Flags;
    public long PathBufferLength;

    [MarshalAs(UnmanagedType.LPWStr)]
    public string CurrentAssemblyPath;
    public int Status;
  }

  internal enum ReferenceKind
  {
    Install = 0,
    Uninstall = 1
  }

  /// <summary>
  /// Each member has an explicit value, from 0 to 21 with no gaps, so adding or moving a name does
  /// not renumber the others.
  /// </summary>
  internal enum AssemblyNameKind
  {
    Name = 0,
    Culture = 1,
    Version = 2,
    PublicKeyToken = 3,
    Architecture = 4,
    Retargetable = 5,
    ContentType = 6,
    ProcessorKind = 7,
    Major = 8,
    Minor = 9,
    Build = 10,
    Revision = 11,
    Platform = 12,
    Framework = 13,
    Locale = 14,
    Runtime = 15,
    Strong = 16,
    Delayed = 17,
    Custom = 18,
    Signed = 19,
    Hash = 20,
    Path = 21
  }

  [Flags]
  internal enum UninstallOptions
  {
    Force = 2
  }

  /// <summary>
  /// All is 167, which is 1 + 2 + 4 + 32 + 128, the OR of every other member; a new flag must be
  /// added to All by hand.
  /// </summary>
  [Flags]
  internal enum PreparationFlags
  {
    Install = 1,
    Query = 2,
    Verify = 4,
    Reference = 32,
    Remove = 128,
    All = 167
  }

  /// <summary>
  /// The methods map to native vtable slots in declaration order, so they must not be reordered,
  /// and none may be inserted or removed before the last one.
  /// </summary>
  [ComImport, Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAssemblyCacheManager
  {
    /// <summary>
    /// The disposition comes back as an AssemblyCacheUninstallDisposition, separate from the int
    /// status.
    /// </summary>
    [PreserveSig]
    int UninstallAssembly(int dwFlags, [MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName, InstallReference refData, out AssemblyCacheUninstallDisposition pulDisposition);

    /// <summary>
    /// refAssemblyInfo goes by ref so the native side can fill in the struct that the caller
    /// supplied.
    /// </summary>
    [PreserveSig]
    int QueryAssemblyInfo(int dwFlags, [MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName, ref AssemblyInfo refAssemblyInfo);

    /// <summary>
    /// The item comes back as a plain object, which a caller must cast to the interface it needs.
    /// </summary>
    [PreserveSig]
    int CreateAssemblyCacheItem(int dwFlags, IntPtr pvReserved, out object ppAsmItem, [MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName);

    [PreserveSig]
    int CreateAssemblyScavenger(out object ppAsmScavenger);

    [PreserveSig]
    int InstallAssembly(int dwFlags, [MarshalAs(UnmanagedType.LPWStr)] string pszManifestFilePath, InstallReference refData);
  }

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.GuidAttribute("21b8916c-f28e-11d2-a473-00c04f8ef448")]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAssemblyEnumerator
  {
    /// <summary>
    /// PreserveSig here works like the attribute form: a status other than success is returned as
    /// an int, so a loop over this method must test it to stop.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int GetNextAssembly(System.IntPtr pvReserved, out IAssemblyIdentity ppName, int dwFlags);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int Reset();

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int Clone(out IAssemblyEnumerator ppEnum);
  }

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.GuidAttribute("56b1a988-7c0c-4aa2-8639-c3eb5a90226f")]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IInstallReferenceEnumerator
  {
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int GetNextReference(out IAssemblyCachePathProvider ppRefItem, int dwFlags, System.IntPtr pvReserved);
  }

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.GuidAttribute("582dac66-e678-449f-aba6-6faaec8a9394")]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAssemblyCachePathProvider
  {
    /// <summary>
    /// ppRefData gives only an address, and no managed type describes what it points to.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int Resolve(out System.IntPtr ppRefData, int dwFlags, System.IntPtr pvReserved);
  }

  [System.Runtime.InteropServices.ComImport()]
  [System.Runtime.InteropServices.GuidAttribute("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
  [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IAssemblyIdentity
  {
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int SetProperty(int PropertyId, System.IntPtr pvProperty, int cbProperty);

    /// <summary>
    /// pcbProperty goes by ref, so native code reads the size of the caller's buffer and can write
    /// a different size back.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int GetProperty(int PropertyId, System.IntPtr pvProperty, ref int pcbProperty);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int Reset();

    /// <summary>
    /// StringBuilder marshals as a writable buffer, whose capacity should be at least
    /// pccDisplayName.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int GetDisplayName(System.Text.StringBuilder szDisplayName, ref int pccDisplayName, int dwDisplayFlags);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int Bind(ref System.Guid refIID, object pUnkSink, object pUnkReserved, string szCodeBaseUrl, long llFlags, System.IntPtr pvReserved, int cbReserved, out System.IntPtr ppv);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int GetName(ref int lpcwBuffer, System.Text.StringBuilder pwzName);

    /// <summary>
    /// The version comes split across two ints, a high part and a low part.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int GetVersion(out int pdwVersionHi, out int pdwVersionLow);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int CopyFrom(IAssemblyIdentity pName, int dwCmpFlags);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    int CopyTo(out IAssemblyIdentity pName);
  }
}
