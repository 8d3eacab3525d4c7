namespace Draritix.Data.Providers.Snelstart
{
  /// <summary>
  /// The members of the provider that its callers use and no file declares, written from those callers.
  /// </summary>
  public partial class SnelstartProvider
  {
    /// <summary>
    /// The namespace the provider's resources are embedded under (the root of 021's sources, Draritix), which its icon
    /// names start with.
    /// </summary>
    private const string ResourceNamespace = "Draritix";

    /// <summary>
    /// The provider's folder under that namespace, which its trace lines name.
    /// </summary>
    private const string ResourceRoot = "Data.Providers.Snelstart";

    /// <summary>
    /// The id of the provider's connection profile. No file gives it: it is this provider's own.
    /// </summary>
    private const string Id = "3d1b7e52-5c9a-4f0e-8b61-2a7c4e9d0f13";
  }
}
