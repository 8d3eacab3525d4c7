/*
 * Carries no data; the save form receives it through SetDataSource.
 */
namespace Draritix.Producer.Windows.Forms
{
  public class DocumentToSave
  {
    public DocumentToSave()
    {
    }
  }
}
