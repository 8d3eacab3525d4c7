// BaseHook, in no file of 054: the base of the hooks that a composition model loads, here with the one event code that the
// engine raises to them (after a document's repository is read and its hooks loaded), written from its caller.
namespace Draritix.Producer.Composition
{
  public static class BaseHook
  {
    /// <summary>
    /// The event code that tells the hooks the document's repository has been read and stored in its model cache.
    /// </summary>
    public const string STOREREPOSITORY_CODE = "STOREREPOSITORY";
  }
}
