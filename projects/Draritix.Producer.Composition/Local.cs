// Local, in no file of 054: the Composition engine's own messages that ModelCache formats (its resource class, written
// from its callers with the three strings they read; {0} and {1} as ModelCache passes them).
namespace Draritix.Producer.Composition
{
  internal static class Local
  {
    internal static string CachedModelIsInEditMode { get { return "Cached model is in edit mode: {0}."; } }

    internal static string UnableToSetModeReasonExisting { get { return "Unable to set mode {1}: mode {0} is active."; } }

    internal static string UnableToUnsetModeReasonWrong { get { return "Unable to unset mode {0}: the active mode is {1}."; } }
  }
}
