namespace Draritix.Producer.Control.Editors
{
    public partial class ModelEdit : EditorBase
    {
    }
}
