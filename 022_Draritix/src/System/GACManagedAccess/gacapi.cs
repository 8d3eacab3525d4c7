/*
 * Enums used with the assembly cache COM declarations; the disposition is the out value of
 * UninstallAssembly.
 */
namespace System.GACManagedAccess
{
  using System.Runtime.CompilerServices;

  public enum AssemblyCacheUninstallDisposition
  {
    Unknown,
    Uninstalled,
    StillInUse,
    AlreadyUninstalled,
    DeletePending,
    HasInstallReference,
    ReferenceNotFound
  }

  public enum AssemblyCommitFlags
  {
    Default = 1,
    Force = 2
  }
}
