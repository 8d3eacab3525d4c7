using System.Linq;

using Draritix.Data;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Fuctions called from Microsoft Excel® and Google® Sheets from the Wikipedia(tm) encyclopedia.
  /// </summary>
  public class UdfWikipedia : UdfBase
  {
    /// <inheritdoc />
    public override string Provider
    {
      // This class adds no functions of its own. It only names the provider.
      get { return "Wikipedia"; }
    }
  }
}
