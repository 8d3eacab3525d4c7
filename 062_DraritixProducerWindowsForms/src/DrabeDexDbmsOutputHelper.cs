/*
 * Contract a query-tool document uses to bind its DBMS output view model and to switch that
 * output's UI on or off.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface DrabeDexDbmsOutputHelper
  {
    void Initialize(QueryToolDocumentViewModel document, QueryToolDbmsOutputViewModel model);

    void SetDbmsOutputEnabledUi(bool enabled);
  }
}
