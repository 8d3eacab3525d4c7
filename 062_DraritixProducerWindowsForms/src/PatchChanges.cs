using System.Windows.Media;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

public class PatchChanges
{
    public ImageSource   StatusImage { get; set; }
    public string        EntityName { get; set; }
    public IEntity       Entity { get; set; }
    public string        Modifications { get; set; }
    public string        Comment { get; set; }
    public bool          Succes { get; set; }

    public DatabaseColumnList EntityFieldsChanged;

    public PatchChanges(
      bool         succes
    , ImageSource  image
    , string       entityName
    , IEntity      entity
    , string       modifications
    , string       comment
    , DatabaseColumnList lef
    )
    {
        Succes        = succes;
        StatusImage   = image;
        EntityName    = entityName;
        Entity        = entity;
        Modifications = modifications;
        Comment       = comment;

        EntityFieldsChanged = lef;
    }
}
