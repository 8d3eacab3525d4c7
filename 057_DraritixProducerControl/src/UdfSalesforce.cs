using System.Linq;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Fuctions called from Microsoft Excel® and Google® Sheets from the Salesforce try-out cloud.
  /// </summary>
  public class UdfSalesforce : UdfBase
  {
    #region Singleton pattern.

    private static UdfSalesforce instance;

    private static readonly object instanceLock = new object();

    /// <summary>
    /// Retrieves the current singleton instance of this class.
    /// </summary>
    public static UdfSalesforce Current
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
              instance = new UdfSalesforce();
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
      get { return "Octopus"; }
    }
  }
}
