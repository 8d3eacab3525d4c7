// ModelRepositoryForm's IsModifyAllowed, in no file, written from the form's calls: the repository's XML may be changed
// while its model is in edit mode, as the ribbon's edit mode allows the model to be changed; before a model is set
// (the constructor) the save and cancel buttons are enabled, and SetVisibleControls shows them only in edit mode.
namespace Draritix.Producer.Composition
{
  public partial class ModelRepositoryForm
  {
    private bool IsModifyAllowed
    {
      get
      {
        return m_modelCache == null || m_modelCache.EditMode;
      }
    }
  }
}
