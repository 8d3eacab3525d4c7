using System.Linq;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Fuctions called from Microsoft Excel® and Google® Sheets from the Visma.Severa® ERP cloud.
  /// </summary>
  public class UdfVismaSevera : UdfBase
  {
    #region Singleton pattern.

    private static UdfVismaSevera instance;

    private static readonly object instanceLock = new object();

    /// <summary>
    /// Retrieves the current singleton instance of this class.
    /// </summary>
    public static UdfVismaSevera Current
    {
      get
      {
        // The check repeats inside the lock, so concurrent first calls create only one instance.
        if (instance == null)
        {
          lock (instanceLock)
          {
            if (instance == null)
            {
              instance = new UdfVismaSevera();
            }
          }
        }

        return instance;
      }
    }

    #endregion Singleton pattern.

    /// <inheritdoc />
    public override string Provider
    {
      get { return "VismaSevera"; }
    }
  }
}
