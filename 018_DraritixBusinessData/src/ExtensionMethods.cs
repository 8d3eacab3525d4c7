using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
  /// <summary>
  /// The Business screens' hooks on the Business data context.
  /// </summary>
  public static class ExtensionMethods
  {
    private static StatusChangeEventHandler dataContextStatusChanged;

    private static bool listening;

    /// <summary>
    /// The status callback of the Business screens: a single slot, not an event, which the screen that sets it fills until
    /// it clears it. It hears each status change of the Business data context's connection manager; a slot left empty
    /// agrees to the change.
    /// </summary>
    public static StatusChangeEventHandler DataContext_StatusChanged
    {
      get
      {
        return dataContextStatusChanged;
      }
      set
      {
        if (!listening)
        {
          DataContext.Current.GetConnectionManager(GlobalState.ForAuto(nameof(ExtensionMethods), nameof(DataContext_StatusChanged)), null).StatusChange +=
            (sender, e) => dataContextStatusChanged?.Invoke(sender, e) ?? true;

          listening = true;
        }

        dataContextStatusChanged = value;
      }
    }
  }
}
